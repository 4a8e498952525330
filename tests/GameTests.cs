// What the game does, run through the "Play" scene as the start builds it, each test on its own
// PlayerPrefs file and one at a time, since the game keeps static state.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each fact gets a new instance, so the constructor below runs before every test; the assembly
/// attribute keeps the tests from overlapping while they share the game's static fields.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Everything printed while Program.Start ran; Start_SendsTheUnlockedCountAsSpecialSkinBought
    /// reads the first SpecialSkinBought tag from it.
    /// </summary>
    string salida;

    public GameTests()
    {
        // Set before Program.Start so the start already sees the new file; Path.GetTempFileName
        // creates a new, empty file with a unique name.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        // contadorAds is static and outlives a test, so it is put back each time;
        // Ads_ShownOnTheFifthSceneLoad expects it to read 4 once the start has loaded the scene.
        GestorCosas.contadorAds = 5;
        // Sign-in state lives in the static GameManager.Instance, so a test that signed in would
        // otherwise hand a signed-in game to the next one.
        if (GameManager.Instance.Authenticated) GameManager.Instance.SignOut();
        // Run wraps the start so its printed tags land in salida and not in the test output.
        salida = Run(Program.Start);
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter and returns what the action wrote; the finally puts the
    /// old writer back even when the action throws, so later runs still print normally.
    /// </summary>
    static string Run(Action a)
    {
        StringWriter sw = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(sw);
        try { a(); } finally { Console.SetOut(old); }
        return sw.ToString();
    }

    /// <summary>
    /// Sends each command to Program.Run in order inside one capture, so the result holds the
    /// output of all of them, e.g. three aMain clicks give one string to search for "ad is shown".
    /// </summary>
    static string Run(params string[] lines) { return Run(() => { foreach (string l in lines) Program.Run(l); }); }
    /// <summary>
    /// Looked up again on each call; after a scene reload the old objects are replaced, which the
    /// Escape test shows by comparing two GestorCosas.
    /// </summary>
    static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }
    static GestorCosas Gc { get { return Find<GestorCosas>(); } }
    /// <summary>
    /// Reads the saved store, not a field in memory, so tests can tell a saved value from
    /// MasterCore's copy.
    /// </summary>
    static int Pref(string key) { return PlayerPrefs.GetInt(key); }
    /// <summary>
    /// Counts only live scene copies: objects that are inactive in the hierarchy or flagged as
    /// assets are left out, so templates and despawned pool members do not count.
    /// </summary>
    static int Live(string name) { return Engine.objects.Count(o => o.name == name && o.activeInHierarchy && !o.asset); }

    /// <summary>
    /// One death as several tests need it: 1.5 s for the menu, NoUpdate starts the run, 3 s of play
    /// earn the 3 points the Death test checks, then an enemy touch.
    /// </summary>
    string Die() { return Run("wait 1.5", "click GestorCosas NoUpdate", "wait 3", "touch ControlHero Enemy"); }

    [Fact]
    public void Launch_FirstSelectsDogiThenLoadsTheSavedCharacter()
    {
        // A fresh store starts with character 11 chosen and Dogi saved as 1.
        Assert.Equal(11, Pref("PlayerActual"));
        Assert.Equal(1, Pref("Dogi"));
        Assert.Equal("Dogi", Find<ControlHero>().gameObject.name);
        // The hero exists on the menu but stays disabled until a run starts.
        Assert.False(Find<ControlHero>().enabled);
        Assert.True(Gc.Manita.activeSelf);
        Run("wait 2");
        Assert.Equal(0f, Gc.Logo.alpha);
        Assert.True(Gc.MenuPlay.enabled);
        // Saving 3 and reloading through aMain loads Tanque, so the character is read from
        // PlayerPrefs on each load.
        PlayerPrefs.SetInt("PlayerActual", 3);
        Run("click GestorCosas aMain");
        Assert.Equal("Tanque", Find<ControlHero>().gameObject.name);
    }

    [Fact]
    public void StartRun_ClearsPointsAndTurnsSpawnerAndHeroOn()
    {
        // Set to a non-zero value first so the reset to 0 by NoUpdate can be seen.
        MasterCore.misPtos = 9;
        Run("click GestorCosas NoUpdate");
        Assert.Equal(GestorCosas.Estados.Jugando, GestorCosas.estado);
        Assert.Equal(0, MasterCore.misPtos);
        Assert.True(Gc.TiraLocos.enabled && Find<ControlHero>().enabled);
        Assert.Equal(1, Pref("Partidas"));
        Run("wait 2.5");
        // 2.5 s of play give 2 points here; this count follows the game's point timing and changes
        // with it.
        Assert.Equal(2, MasterCore.misPtos);
        Assert.True(Live("Bala") > 0);
        Assert.True(Gc.TiraLocos.Locos.Sum(Live) > 0);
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
        // A second Escape straight away leaves the game paused; only after waiting 1.5 s does
        // Escape resume play.
        Run("key Escape");
        Assert.Equal(GestorCosas.Estados.EnPausa, GestorCosas.estado);
        Run("wait 1.5", "key Escape");
        Assert.Equal(GestorCosas.Estados.Jugando, GestorCosas.estado);
        Run("wait 1.5", "touch ControlHero Enemy", "wait 1.5");
        GestorCosas muerto = Gc;
        // On the death screen Escape reloads the scene: a new GestorCosas appears and the state is
        // back to Menude.
        Run("key Escape", "wait 0.1");
        Assert.NotSame(muerto, Gc);
        Assert.Equal(GestorCosas.Estados.Menude, GestorCosas.estado);
        Run("click GestorCosas Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Death_SavesAndReportsTheScoreAndSendsTheCounters()
    {
        // The 3 points are saved as BestTop, shown, reported with Social.ReportScore, and the
        // Partidas counter is sent as a tag.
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
        // The Shield pickup turns the hero's Escudo on; the first enemy touch only turns it off,
        // the second kills.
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
        // Continue keeps the 3 points of the death, hides both dead-screen panels and counts a
        // second game.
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
        // CmbLg Spanish changes the saved language, so the slot text below comes from the Spanish
        // column of Language.txt.
        Run("click GestorCosas CmbLg Spanish", "click GestorCosas SlotsWin");
        Assert.True(Gc.MenuSlot.activeSelf);
        Assert.Equal("Coste del empujón:", Find<TragaNoPj>().TxAviso.text);
    }

    [Fact]
    public void Ads_ShownOnTheFifthSceneLoad()
    {
        // Starting from the constructor's 5, the start leaves 4; three more loads show no ad, the
        // fourth does and leaves the counter at 5.
        Assert.Equal(4, GestorCosas.contadorAds);
        Assert.DoesNotContain("ad is shown", Run("click GestorCosas aMain", "click GestorCosas aMain", "click GestorCosas aMain"));
        Assert.Contains("ad is shown", Run("click GestorCosas aMain"));
        Assert.Equal(5, GestorCosas.contadorAds);
    }

    [Fact]
    public void SignIn_ButtonWhileSigningInSignedInAndSignedOut()
    {
        // Right after start the sign-in is still pending; Social completes it one frame after
        // asking.
        Assert.True(GameManager.Instance.Authenticating);
        Assert.Equal(0, Pref("Conectado"));
        Text login = Find<GestorDatos>().logintx;
        // The button steps through states: the first click leaves the player signed in with
        // "LogIn", the next signs out, the third shows "Connecting" and signs in again.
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
        // Conectado stays 0 through all of these clicks.
        Assert.Equal(0, Pref("Conectado"));
        Run("click GestorDatos OnSignIn");
        Assert.Contains("achievements screen", Run("click GestorDatos OnAchievements"));
        Assert.True(GameManager.Instance.Authenticated);
    }

    [Fact]
    public void CheckLogro_SavesEachAchievementAndIgnoresOtherIndices()
    {
        // Lets the pending sign-in finish first, since Social.ReportProgress passes the current
        // sign-in state to its callback.
        Run("wait 0.1");
        string o = Run(Enumerable.Range(0, 8).Select(i => "click GestorDatos CheckLogro " + i).ToArray());
        foreach (string k in new[] { "Vegeta", "ThugLife", "OnePunch", "Cthulhu", "Goku", "DarthVader", "BobaFett" })
            Assert.Equal(1, Pref(k));
        Assert.Contains("ACHIEVEMENT_ID_7", o);
        Assert.DoesNotContain("ACHIEVEMENT_ID_8", o);
        // Eleven keys in all: the seven achievements plus what the start saved, so any other key
        // written by CheckLogro or the start changes this count.
        Assert.Equal(11, PlayerPrefs.Saved.Count);
    }

    /// <summary>
    /// Opens the slots, sets 10000 gems, spins and waits; with the default SpinTime of 1 s, three
    /// reels stop after 3 s. Positions set afterwards bypass CheckMiddle, so no match event fires
    /// and MiddleRow is not updated.
    /// </summary>
    static SWP_SlotMachine Reels(string spin = "wait 4", params int[] positions)
    {
        Run("click GestorCosas SlotsWin", "click TragaNoPj UpdaGema 10000", "click TragaNoPj Rueda", spin);
        SWP_SlotMachine sm = Find<SWP_SlotMachine>();
        for (int i = 0; i < positions.Length; i++) sm.AllReels[i].Position = positions[i];
        return sm;
    }

    [Fact]
    public void Slots_MiddleMatchUnlocksTheCharacter()
    {
        Run("click GestorCosas SlotsWin", "click GestorCosas ComprasWP");
        SWP_SlotMachine sm = Reels();
        // One spin costs 20: 10000 − 20 = 9980.
        Assert.Equal(9980, Pref("Piedras"));
        Assert.Equal(Color.yellow, Find<TragaNoPj>().Avances[0].color);
        while (sm.AllReels[1].GetMiddleReelItemValue() != sm.AllReels[0].GetMiddleReelItemValue()) Run("click TragaNoPj Rul2Up");
        while (sm.AllReels[2].GetMiddleReelItemValue() != sm.AllReels[0].GetMiddleReelItemValue()) Run("click TragaNoPj Rul3Down");
        string nombre = sm.AllReels[0].GetMiddleReelItemName();
        // The unlocked character is saved under the matched item's name.
        Assert.Equal(1, Pref(nombre));
        Assert.Equal(1, Pref("LibeTraga"));
        Assert.Equal("New character unlocked!", Find<TragaNoPj>().TxAviso.text);
        Assert.Equal(nombre, Find<TragaNoPj>().TxCoste.text);
        Assert.Equal(1, Live("WinPArti"));
        Run("click TragaNoPj Salir");
        Assert.False(Gc.MenuSlot.activeSelf);
    }

    [Fact]
    public void Slots_NudgePricesDoubleUpTo320AndAreRefusedBeforeStopAfterWinOrWithoutGems()
    {
        // A nudge while the reels still spin is not charged: only the 20 for the spin is gone.
        Run("click GestorCosas SlotsWin", "click TragaNoPj UpdaGema 10000", "click TragaNoPj Rueda", "click TragaNoPj Rul1Up");
        Assert.Equal(9980, Pref("Piedras"));
        Reels("wait 4", 0, 5, 9);
        int antes = 9980;
        // The nudge price doubles from 20 and stops at 320: 9980 − 20 − 40 − 80 − 160 − 320 − 320
        // = 9040.
        foreach (int precio in new[] { 20, 40, 80, 160, 320, 320 })
        {
            Run("click TragaNoPj Rul1Up");
            Assert.Equal(antes -= precio, Pref("Piedras"));
        }
        Reels("wait 4", 0, 1, 1);
        Run("click TragaNoPj Rul1Up", "click TragaNoPj Rul2Up");
        // 10000 − 20 for the spin − 20 for one nudge = 9960; the test expects the first nudge to
        // win and the second to be refused.
        Assert.Equal(9960, Pref("Piedras"));
        Reels("wait 4", 0, 5, 9);
        // With the balance set to 0 the nudge is refused and the balance stays 0.
        Run("click TragaNoPj UpdaGema 0", "click TragaNoPj Rul1Up");
        Assert.Equal(0, Pref("Piedras"));
    }

    [Fact]
    public void Slots_SpinUnder20GemsAndTheTopUpCap()
    {
        // With only 5 gems the spin still starts, and the gem text reads "0".
        Run("click GestorCosas SlotsWin", "click TragaNoPj UpdaGema 5", "click TragaNoPj Rueda");
        Assert.Equal("0", Find<TragaNoPj>().TxGemas.text);
        Assert.True(Find<SWP_SlotMachine>().Spinning);
        // dameMoneda raises 1500 to 2500; a second call leaves 2500 and shows "..." instead.
        Run("click TragaNoPj UpdaGema 1500", "click TragaNoPj dameMoneda");
        Assert.Equal(2500, Pref("Piedras"));
        Run("click TragaNoPj dameMoneda");
        Assert.Equal(2500, Pref("Piedras"));
        Assert.Equal("...", Find<TragaNoPj>().TxAviso.text);
    }

    [Fact]
    public void PowerUps_OnContact()
    {
        // One of each gun pickup gives fireRate 0.29, seconRate 0.47 and a total of 3 over the
        // three shot types.
        Run("wait 1.5", "click GestorCosas NoUpdate", "touch ArmaUp GUN1", "touch ArmaUp GUN2", "touch ArmaUp GUN3", "touch ArmaUp GUN4");
        ControlHero ch = Find<ControlHero>();
        Assert.Equal(0.29f, ch.fireRate, 3);
        Assert.Equal(0.47f, ch.seconRate, 3);
        Assert.Equal(3, ch.TipoDispa1 + ch.TipoDispa2 + ch.TipoDispa3);
        Run("wait 0.6");
        Assert.True(Live("Bala2") >= 3);
        int drones = GestorCosas.powerup;
        Run("touch ArmaUp DroneAma", "touch ArmaUp DroneNara", "touch ArmaUp Shield");
        // Each drone pickup adds one to powerup; the Shield pickup does not add to it.
        Assert.Equal(drones + 2, GestorCosas.powerup);
        Assert.Equal(2, Live("DroneAma") + Live("DroneNara"));
        Assert.True(ch.Escudo.activeSelf);
        Assert.True(Live("PartisChulis") > 0);
    }

    [Fact]
    public void PowerUps_RatesStopAtTheirFloors()
    {
        // 30 GUN1 and 40 GUN3 pickups are enough to reach each floor, so the rates end in narrow
        // ranges above 0.08 and 0.19.
        Run(Enumerable.Repeat("touch ArmaUp GUN1", 30).Concat(Enumerable.Repeat("touch ArmaUp GUN3", 40)).ToArray());
        Assert.InRange(Find<ControlHero>().fireRate, 0.08f, 0.09f);
        Assert.InRange(Find<ControlHero>().seconRate, 0.19f, 0.2f);
    }

    [Fact]
    public void Gems_CounterAddsToTheSavedBalanceAndPickupsFly()
    {
        PlayerPrefs.SetInt("Piedras", 5);
        // The pickup adds to the saved 5, giving 6 both in MasterCore.misDiam and in PlayerPrefs.
        Run("click GestorCosas aMain", "touch AnimaCosas Gema");
        Assert.Equal(6, MasterCore.misDiam);
        Assert.Equal(6, Pref("Piedras"));
        GameObject gema = PoolManager.Spawn("Gema", new Vector3(0, 0, 10));
        Run("wait 1");
        // After 1 s a spawned gem has flown to miBoss; touching the player despawns it and the
        // next Spawn of "Gema" hands back the same object.
        Assert.Equal(GestorCosas.miBoss.position, gema.transform.position);
        Run("touch ToPlayer Player", "wait 1");
        Assert.False(gema.activeSelf);
        Assert.Equal(1, Live("PartisFin"));
        Assert.Same(gema, PoolManager.Spawn("Gema", Vector3.zero));
        Assert.True(gema.activeSelf);
    }

    [Fact]
    public void Reward_GivesGemsAndCountsIt()
    {
        Die();
        Run("click MandaRegal Activaremio");
        // The reward gives 10 gems on a fresh store and counts one gift in Regalados.
        Assert.Equal(10, Pref("Piedras"));
        Assert.Equal(10, MasterCore.misDiam);
        Assert.Equal(1, Pref("Regalados"));
        Assert.False(Gc.elRegal.activeSelf);
    }

    [Fact]
    public void Flight_ApproachesTheDecoMovesItAheadAndStopsOnPause()
    {
        Run("wait 1.5", "click GestorCosas NoUpdate", "wait 3");
        Transform cam = Find<MoveDeco>().transform;
        // After 3 s of play the backdrop is at z 200 or beyond and the camera past z 78; paused,
        // the camera does not move during 1 s.
        Assert.True(Find<CreaBack>().transform.position.z >= 200);
        Assert.True(cam.position.z > 78);
        Run("key Escape");
        Vector3 quieta = cam.position;
        Run("wait 1");
        Assert.Equal(quieta, cam.position);
    }

    [Fact]
    public void Effects_RunOnTheirObjects()
    {
        Run("wait 0.24");
        // 0.24 s after start the Manita has scaled to between 1.1 and 1.2.
        Assert.InRange(Gc.Manita.transform.localScale.x, 1.1f, 1.2f);
        Run("wait 1.5", "click GestorCosas NoUpdate", "touch ArmaUp Shield");
        Renderer escudo = Find<ControlHero>().Escudo.GetComponent<Renderer>();
        // Samples the shield renderer 15 times, 0.02 s apart; a blink shows both states, and 3 s
        // later only on.
        Func<bool[]> mira = () => Enumerable.Range(0, 15).Select(_ => { Run("wait 0.02"); return escudo.enabled; }).ToArray();
        bool[] vistos = mira();
        Assert.Contains(true, vistos);
        Assert.Contains(false, vistos);
        Run("wait 3");
        Assert.DoesNotContain(false, mira());
        Run("touch ControlHero Enemy", "wait 0.6", "click ZmbaCam Shake 1 1", "wait 0.5");
        // After death, the wait and a Shake the Explosion has shrunk to zero and the ZmbaCam is
        // displaced.
        Assert.Equal(Vector3.zero, Engine.objects.First(o => o.name == "Explosion" && !o.asset).transform.localScale);
        Assert.NotEqual(Vector3.zero, Find<ZmbaCam>().transform.localPosition);
        GameObject cubo = PoolManager.Spawn("Cubo", Vector3.zero), roca = PoolManager.Spawn("Roca", Vector3.zero), dron = PoolManager.Spawn("DroneAma", Vector3.zero);
        // A spawned Cubo is placed at z 60 whatever position is asked for, and is inactive again 8
        // s later.
        Assert.Equal(60, cubo.transform.position.z);
        Quaternion giro = dron.transform.rotation;
        Run("wait 1");
        // The Roca keeps a small spin of at most 5 after 1 s, and the drone has turned.
        Assert.InRange(roca.GetComponent<Rigidbody>().angularVelocity.magnitude, 0.0001f, 5);
        Assert.NotEqual(giro, dron.transform.rotation);
        Run("wait 7");
        Assert.False(cubo.activeSelf);
    }

    [Fact]
    public void Start_SendsTheUnlockedCountAsSpecialSkinBought()
    {
        Assert.Contains("SpecialSkinBought = 0", salida);
        PlayerPrefs.SetInt("LibeTraga", 3);
        // The start sends the saved LibeTraga count as SpecialSkinBought: 0 on a fresh store, 3
        // after saving 3 and reloading.
        Assert.Contains("SpecialSkinBought = 3", Run("click GestorCosas aMain"));
    }
}
