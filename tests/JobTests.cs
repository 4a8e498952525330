// The jobs of the game, run through the "Play" scene as the start builds it, each test on its own
// PlayerPrefs file and one at a time, since the game keeps static state.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    string salida;

    public JobTests() : this(null) { }

    JobTests(Action antes)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        GestorCosas.contadorAds = 5;
        if (GameManager.Instance.Authenticated) GameManager.Instance.SignOut();
        antes?.Invoke();
        salida = Run(Program.Start);
    }

    static string Run(Action a)
    {
        StringWriter sw = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(sw);
        try { a(); } finally { Console.SetOut(old); }
        return sw.ToString();
    }

    static string Run(params string[] lines) { return Run(() => { foreach (string l in lines) Program.Run(l); }); }
    static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }
    static GestorCosas Gc { get { return Find<GestorCosas>(); } }
    static int Pref(string key) { return PlayerPrefs.GetInt(key); }
    static int Live(string name) { return Engine.objects.Count(o => o.name == name && o.activeInHierarchy && !o.asset); }

    string Die() { return Run("wait 1.5", "click GestorCosas NoUpdate", "wait 3", "touch ControlHero Enemy"); }

    [Fact]
    public void Launch_FirstSelectsDogiThenLoadsTheSavedCharacter()
    {
        Assert.Equal(11, Pref("PlayerActual"));
        Assert.Equal(1, Pref("Dogi"));
        Assert.Equal("Dogi", Find<ControlHero>().gameObject.name);
        Assert.False(Find<ControlHero>().enabled);
        Assert.True(Gc.Manita.activeSelf);
        Run("wait 2");
        Assert.Equal(0f, Gc.Logo.alpha);
        Assert.True(Gc.MenuPlay.enabled);
        PlayerPrefs.SetInt("PlayerActual", 3);
        Run("click GestorCosas aMain");
        Assert.Equal("Tanque", Find<ControlHero>().gameObject.name);
    }

    [Fact]
    public void StartRun_ClearsPointsAndTurnsSpawnerAndHeroOn()
    {
        MasterCore.misPtos = 9;
        Run("click GestorCosas NoUpdate");
        Assert.Equal(GestorCosas.Estados.Jugando, GestorCosas.estado);
        Assert.Equal(0, MasterCore.misPtos);
        Assert.True(Gc.TiraLocos.enabled && Find<ControlHero>().enabled);
        Assert.Equal(1, Pref("Partidas"));
        Run("wait 2.5");
        Assert.Equal(2, MasterCore.misPtos);
        Assert.True(Live("Bala") > 0);
    }

    [Fact]
    public void Escape_ExitCardPauseResumeAndReloadAfterDeath()
    {
        Run("key Escape");
        Assert.True(Gc.CarteExit.activeSelf);
        Run("click GestorCosas CancelExit");
        Assert.False(Gc.CarteExit.activeSelf);
        Run("wait 1.5", "click GestorCosas NoUpdate", "key Escape");
        Assert.Equal(GestorCosas.Estados.EnPausa, GestorCosas.estado);
        Assert.False(Find<ControlHero>().enabled);
        Run("key Escape");
        Assert.Equal(GestorCosas.Estados.EnPausa, GestorCosas.estado);
        Run("wait 1.5", "key Escape");
        Assert.Equal(GestorCosas.Estados.Jugando, GestorCosas.estado);
        Run("wait 1.5", "touch ControlHero Enemy", "wait 1.5");
        GestorCosas muerto = Gc;
        Run("key Escape", "wait 0.1");
        Assert.NotSame(muerto, Gc);
        Assert.Equal(GestorCosas.Estados.Menude, GestorCosas.estado);
        Run("click GestorCosas Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Death_SavesAndReportsTheScoreAndSendsTheCounters()
    {
        string o = Die();
        Assert.Equal(GestorCosas.Estados.Morir, GestorCosas.estado);
        Assert.True(Gc.MenuDead.activeSelf && Gc.elRegal.activeSelf);
        Assert.Equal(3, Pref("BestTop"));
        Assert.Equal("3", Find<GestorDead>().TxPuntos.text);
        Assert.Contains("score 3 reported", o);
        Assert.Contains("tag Partidas = 1", o);
        Assert.Equal(1, Live("Explosion"));
    }

    [Fact]
    public void Shield_TakesOneHit()
    {
        Run("wait 1.5", "click GestorCosas NoUpdate", "touch ArmaUp Shield");
        GameObject escudo = Find<ControlHero>().Escudo;
        Assert.True(escudo.activeSelf);
        Run("touch ControlHero Enemy");
        Assert.False(escudo.activeSelf);
        Assert.Equal(GestorCosas.Estados.Jugando, GestorCosas.estado);
        Run("touch ControlHero Enemy");
        Assert.Equal(GestorCosas.Estados.Morir, GestorCosas.estado);
    }

    [Fact]
    public void Continue_GoesBackToPlayKeepingThePoints()
    {
        Die();
        Run("click GestorCosas Estadeando Continuar");
        Assert.Equal(GestorCosas.Estados.Jugando, GestorCosas.estado);
        Assert.Equal(3, MasterCore.misPtos);
        Assert.False(Gc.MenuDead.activeSelf || Gc.elRegal.activeSelf);
        Assert.Equal(2, Pref("Partidas"));
    }

    [Fact]
    public void Menus_SwitchPanelsLanguageAndReload()
    {
        Run("click GestorCosas ComprasPJ");
        Assert.True(Gc.EligePj.activeSelf && Gc.MenuSPj.enabled && Gc.decompraS);
        Assert.False(Gc.MainCamera.activeSelf);
        Run("click GestorCosas aMain");
        Assert.True(Gc.MainCamera.activeSelf && !Gc.EligePj.activeSelf);
        Run("click GestorCosas ComprasWP");
        Assert.True(Gc.MenuWP.activeSelf && Gc.BloqueWeapo.activeSelf && !Gc.MenuSPj.enabled);
        Run("click GestorCosas aSetting", "click GestorCosas SacaLg");
        Assert.True(Gc.menulg.activeSelf && !Gc.MenuSett.enabled && !Gc.MenuPlay.enabled);
        Run("click GestorCosas QuitaLg");
        Assert.True(!Gc.menulg.activeSelf && Gc.MenuSett.enabled);
        Run("click GestorCosas CmbLg Spanish", "click GestorCosas SlotsWin");
        Assert.True(Gc.MenuSlot.activeSelf);
        Assert.Equal("Coste del empujón:", Find<TragaNoPj>().TxAviso.text);
    }

    [Fact]
    public void Ads_ShownOnTheFifthSceneLoad()
    {
        Assert.Equal(4, GestorCosas.contadorAds);
        Assert.DoesNotContain("ad is shown", Run("click GestorCosas aMain", "click GestorCosas aMain", "click GestorCosas aMain"));
        Assert.Contains("ad is shown", Run("click GestorCosas aMain"));
        Assert.Equal(5, GestorCosas.contadorAds);
    }

    [Fact]
    public void SignIn_ButtonWhileSigningInSignedInAndSignedOut()
    {
        Assert.True(GameManager.Instance.Authenticating);
        Assert.Equal(1, Pref("Conectado"));
        Text login = Find<GestorDatos>().logintx;
        Run("click GestorDatos OnSignIn");
        Assert.Equal("LogIn", login.text);
        Assert.True(GameManager.Instance.Authenticated);
        Run("click GestorDatos OnSignIn");
        Assert.False(GameManager.Instance.Authenticated);
        Assert.Equal("LogIn", login.text);
        Run("click GestorDatos OnSignIn");
        Assert.Equal("Connecting", login.text);
        Assert.True(GameManager.Instance.Authenticated);
        Assert.Contains("leaderboard screen", Run("click GestorDatos OnHighScores"));
        Assert.Equal(0, Pref("Conectado"));
        Run("click GestorDatos OnSignIn");
        Assert.Contains("achievements screen", Run("click GestorDatos OnAchievements"));
        Assert.True(GameManager.Instance.Authenticated);
    }

    [Fact]
    public void CheckLogro_SavesEachAchievementAndIgnoresOtherIndices()
    {
        Run("wait 0.1");
        string o = Run(Enumerable.Range(0, 8).Select(i => "click GestorDatos CheckLogro " + i).ToArray());
        foreach (string k in new[] { "Vegeta", "ThugLife", "OnePunch", "Cthulhu", "Goku", "DarthVader", "BobaFett" })
            Assert.Equal(1, Pref(k));
        Assert.Contains("ACHIEVEMENT_ID_7", o);
        Assert.DoesNotContain("ACHIEVEMENT_ID_8", o);
        Assert.Equal(12, PlayerPrefs.Saved.Count);
    }
}
