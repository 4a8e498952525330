/*
 * The host's part, which Unity does for the game: builds the "Play" scene from the game's classes
 * (art and sounds are blank placeholders), registers it for SceneManager.LoadScene, then runs
 * frames and turns typed lines into the presses, keys and contacts that a player makes:
 *   click <Component> <Method> [args] | key Escape | touch <Component> <tag> | wait <seconds>
 *   show | look <Component>
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly string[] Heroes = { "Rayo", "Nube", "Pixel", "Tanque", "Ninja", "Robo", "Pirata", "Bruja", "Vaquero", "Astro", "Zombi", "Dogi" };

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Start()
    {
        Engine.quit = false;
        Engine.builders["Play"] = BuildPlay;
        Engine.Load("Play");
        Engine.Frame();
    }

    static T Add<T>(string name) where T : Component, new() { return new GameObject(name).AddComponent<T>(); }

    static GameObject Prefab(string name, string tag = "Untagged") { return new GameObject(name) { tag = tag, asset = true }; }

    static Transform Point(string name, float z) { Transform t = new GameObject(name).transform; t.position = new Vector3(0, 0, z); return t; }

    static GameObject Mover(string name, string tag, Transform ini, Transform end)
    {
        GameObject go = Prefab(name, tag);
        TransCubo t = go.AddComponent<TransCubo>();
        t.ini = ini; t.end = end; t.speed = 2; t.BajoRecto = ini == null;
        return go;
    }

    public static void BuildPlay()
    {
        Transform entrada = Point("Entrada", 60), salida = Point("Salida", -10), lejos = Point("Lejos", 80);
        AnimaCosas contador = Add<AnimaCosas>("ContaGemas");
        contador.transform.position = new Vector3(-5, 8, 0);
        contador.miAnimGem = contador.gameObject.AddComponent<Animation>();

        GameObject droneAma = Prefab("DroneAma"), droneNara = Prefab("DroneNara"), roca = Mover("Roca", "Enemy", null, salida);
        droneAma.AddComponent<SoloRotar>().y = 90;
        droneNara.AddComponent<SoloRotar>().x = 90;
        RandomRotator rr = roca.AddComponent<RandomRotator>();
        rr.tumble = 5; rr.miBody = roca.AddComponent<Rigidbody>();
        GameObject explosion = Prefab("Explosion");
        explosion.AddComponent<Xplo1>();
        GameObject gema = Prefab("Gema", "Gema");
        ToPlayer tp = gema.AddComponent<ToPlayer>();
        tp.speed = 20; tp.speedTo = 30; tp.speedRota = 180; tp.PartisFin = "PartisFin"; tp.finaltarget = contador.transform;
        tp.miBox = gema.AddComponent<BoxCollider>();
        tp.distanceVsSpeed = new AnimationCurve(new Keyframe(0, 1), new Keyframe(20, 0.2f));
        string[] locos = { "Cubo", "Roca", "CajaGUN1", "CajaGUN2", "CajaGUN3", "CajaGUN4", "CajaAma", "CajaNara", "CajaShield", "Gema" };
        string[] tags = { "Enemy", "Enemy", "GUN1", "GUN2", "GUN3", "GUN4", "DroneAma", "DroneNara", "Shield", "Gema" };
        GameObject[] prefabs = locos.Select((n, i) => n == "Roca" ? roca : n == "Gema" ? gema : Mover(n, tags[i], n == "Cubo" ? entrada : null, salida))
            .Concat(new[] { Mover("Bala", "Bala", null, lejos), Mover("Bala2", "Bala", null, lejos), droneAma, droneNara })
            .Concat(new[] { Prefab("PartisChulis"), Prefab("PartisFin"), Prefab("WinPArti"), explosion }).ToArray();
        Add<PoolManager>("Pool").prefabs = prefabs;
        Invocando inv = Add<Invocando>("Invocando");
        inv.Locos = locos; inv.sitio = entrada;

        GestorCosas gc = Add<GestorCosas>("GestorCosas");
        gc.miAudio = gc.gameObject.AddComponent<AudioSource>();
        gc.aPlay = new AudioClip();
        gc.TiraLocos = inv;
        gc.miPlayer = Heroes.Select(n =>
        {
            GameObject h = Prefab(n, "Player");
            ControlHero ch = h.AddComponent<ControlHero>();
            ch.Disparo = "Bala"; ch.Disparo2 = "Bala2"; ch.Explota = "Explosion";
            ArmaUp au = h.AddComponent<ArmaUp>();
            au.PartisChulis = "PartisChulis"; au.DroneAma = droneAma; au.DroneNara = droneNara; au.Shield = prefabs[8]; au.getpower = new AudioClip();
            h.AddComponent<AudioSource>();
            h.AddComponent<BoxCollider>();
            Blink b = Add<Blink>("Escudo");
            b.miRender = b.gameObject.AddComponent<Renderer>();
            b.transform.parent = h.transform;
            b.gameObject.SetActive(false);
            ch.Escudo = b.gameObject;
            return h;
        }).ToArray();
        gc.Logo = Add<Image>("Logo");
        gc.LogoOut = Add<Animation>("LogoOut");
        Scalador mano = Add<Scalador>("Manita");
        mano.Zoom = new Vector3(1.3f, 1.3f, 1.3f); mano.waittime = 0.2f;
        gc.Manita = mano.gameObject;
        MoveDeco md = Add<MoveDeco>("MainCamera");
        md.gameObject.AddComponent<Camera>();
        md.velocidad = 30;
        md.miCrea = Add<CreaBack>("Deco");
        md.miCrea.backColor = new Color(0.1f, 0.1f, 0.3f);
        md.miCrea.transform.position = new Vector3(0, 0, 100);
        md.cuboDeco = md.miCrea.transform;
        gc.MainCamera = md.gameObject;
        gc.MenuSlot = new GameObject("MenuSlot");
        foreach (FieldInfo f in typeof(GestorCosas).GetFields().Where(f => f.GetValue(gc) == null))
        {
            if (f.FieldType == typeof(GameObject)) f.SetValue(gc, new GameObject(f.Name));
            if (f.FieldType == typeof(Canvas)) f.SetValue(gc, Add<Canvas>(f.Name));
        }
        foreach (GameObject off in new[] { gc.CarteExit, gc.menulg, gc.MenuSlot, gc.EligePj, gc.MenuWP, gc.BloqueCompr, gc.Todopj, gc.BloqueWeapo, gc.elRegal, gc.MenuDead })
            off.SetActive(false);
        gc.MenuPlay.enabled = false;
        gc.MenuSett.enabled = false;

        GestorDatos gd = Add<GestorDatos>("GestorDatos");
        gd.logintx = Add<Text>("logintx");
        gd.UiBeepFx = new AudioClip();
        gd.bgmas = new GameObject("bgmas");
        gc.miMAster = gd;
        gc.miOne = Add<OneSigSt>("OneSigSt");
        GestorDead dead = Add<GestorDead>("GestorDead");
        dead.TxPuntos = Add<Text>("TxPuntos");
        dead.elRegal = gc.elRegal;
        MandaRegal regalo = gc.elRegal.AddComponent<MandaRegal>();
        regalo.miDead = dead; regalo.mievent = gc.elRegal.AddComponent<AudioSource>(); regalo.tachan = new AudioClip();
        Add<MasterCore>("MasterCore");
        Add<ZmbaCam>("Sacudida");

        TragaNoPj traga = gc.MenuSlot.AddComponent<TragaNoPj>();
        SWP_SlotMachine sm = gc.MenuSlot.AddComponent<SWP_SlotMachine>();
        for (int r = 0; r < 3; r++)
            sm.AllReels.Add(new SWP_Reel { Position = r, Items = Heroes.Select((n, i) => new SWP_ReelItem { Name = n, Value = i }).ToList() });
        traga.TxGemas = Add<Text>("TxGemas"); traga.TxAviso = Add<Text>("TxAviso"); traga.TxCoste = Add<Text>("TxCoste");
        traga.Avances = new[] { Add<Image>("Avance1"), Add<Image>("Avance2"), Add<Image>("Avance3") };
        traga.WinPArti = "WinPArti";
        traga.sitio = gc.MenuSlot.transform;
    }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "click": Click(w); break;
                case "key": Engine.Press(Enum.Parse<KeyCode>(w[1])); Engine.Frame(); break;
                case "touch": Touch(w); break;
                case "wait": for (float t = float.Parse(w[1], CultureInfo.InvariantCulture); t > 0.001f && !Engine.quit; t -= Time.deltaTime) Engine.Frame(); break;
                case "show": Show(); break;
                case "look": Look(w); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException || e is OverflowException)
        {
            Console.WriteLine("bad command: " + line);
        }
    }

    static bool InScene(GameObject o)
    {
        while (o.transform.parent != null) o = o.transform.parent.gameObject;
        return !o.asset && Engine.objects.Contains(o);
    }

    static Component Find(string type, bool onlyActive)
    {
        Component c = Engine.objects.Where(o => InScene(o) && (o.activeInHierarchy || !onlyActive)).OrderBy(o => !o.activeInHierarchy)
            .SelectMany(o => o.GetComponents()).FirstOrDefault(k => k.GetType().Name == type);
        if (c == null) Console.WriteLine("no " + (onlyActive ? "active " : "") + type + " in the scene");
        return c;
    }

    static void Click(string[] w)
    {
        Component c = Find(w[1], true);
        if (c == null) return;
        MethodInfo m = c.GetType().GetMethods().FirstOrDefault(k => k.Name == w[2] && k.GetParameters().Length == w.Length - 3);
        if (m == null) { Console.WriteLine("no method " + w[2] + " on " + w[1]); return; }
        object[] args = m.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, w[3 + i])
            : Convert.ChangeType(w[3 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        try { m.Invoke(c, args); }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        Engine.Frame();
    }

    static void Touch(string[] w)
    {
        Component c = Find(w[1], true);
        if (c == null) return;
        Collider otro = new GameObject("contact") { tag = w[2], asset = true }.AddComponent<Collider>();
        foreach (Behaviour b in c.gameObject.GetComponents().OfType<Behaviour>())
            Engine.Send(b, "OnTriggerEnter", otro);
        Engine.Frame();
    }

    static void Show()
    {
        GestorCosas gc = UnityEngine.Object.FindObjectOfType<GestorCosas>();
        Console.WriteLine("estado: " + GestorCosas.estado + "  points: " + MasterCore.misPtos + "  gems: " + MasterCore.misDiam);
        var panels = typeof(GestorCosas).GetFields().Where(f => f.DeclaringType == typeof(GestorCosas)).Select(f => (f.Name, v: f.GetValue(gc)))
            .Where(p => p.v is GameObject g && g.activeSelf || p.v is Canvas k && k.enabled).Select(p => p.Name);
        Console.WriteLine("on: " + string.Join(", ", panels));
        Console.WriteLine("texts: " + string.Join(", ", Engine.objects.Where(o => InScene(o) && o.activeInHierarchy)
            .SelectMany(o => o.GetComponents().OfType<Text>()).Select(t => t.gameObject.name + "=\"" + t.text + "\"")));
        Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.Saved.Select(p => p.Key + "=" + p.Value)));
    }

    static void Look(string[] w)
    {
        Component c = Find(w[1], false);
        if (c == null) return;
        Transform t = c.transform;
        Console.WriteLine(c.gameObject.name + " active=" + c.gameObject.activeInHierarchy + " position=" + t.position + " scale=" + t.localScale + " rotation=" + t.rotation);
        var members = c.GetType().GetFields().Where(f => f.DeclaringType != typeof(UnityEngine.Object)).Select(f => (f.Name, f.FieldType, v: f.GetValue(c)))
            .Concat(c.GetType().GetProperties().Where(p => p.Name == "enabled").Select(p => (p.Name, p.PropertyType, v: p.GetValue(c))));
        Console.WriteLine(string.Join("  ", members.Where(m => m.Item2.IsPrimitive || m.Item2.IsEnum || m.Item2 == typeof(string) || m.Item2 == typeof(Vector3) || m.Item2 == typeof(Color))
            .Select(m => m.Name + "=" + Convert.ToString(m.v, CultureInfo.InvariantCulture))));
    }
}
