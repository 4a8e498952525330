/*
 * Runs the game's state machine and menu screens from one scene component. Awake loads the saved
 * character choice and Start spawns that character, enters the menu state and counts down the
 * shared ad counter. Estadeando is the single entry point for state changes: it sets the static
 * estado, switches panels on or off and raises the matching static event for other scripts. The
 * Escape key in Update and the button handlers feed into it, and ending or leaving a run reloads
 * the "Play" scene, which runs Awake and Start again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GestorCosas : MonoBehaviour {
    private const int contadorReset = 5;
    /// <summary>
    /// Static, so the count survives reloads of the "Play" scene; each Start takes one off, and
    /// ResetCont brings it back to 5 only after an ad is actually shown.
    /// </summary>
    static public int contadorAds = contadorReset;
    
    /// <summary>
    /// Continuar is handled as an action in Estadeando; estado itself is never set to it.
    /// </summary>
    public enum Estados : int { Jugando, EnPausa, Menude, Morir, Continuar }

    /// <summary>
    /// Shared by every script through the static helpers below; it starts in the menu state.
    /// </summary>
    static public Estados estado = Estados.Menude;
    public delegate void EstadoActual();

    int PlayerNow;
    GameObject SlecPlayer;

    ControlHero MueveLocos;
    static public Transform miBoss;
    static public int powerup;

    public Image Logo;
    public Animation LogoOut;
    public GameObject Manita;
    public GameObject[] miPlayer;
    public Invocando TiraLocos;

    public Canvas MenuPlay;
    public Canvas MenuSPj;
    public GameObject MenuWP;


    public GameObject menulg;
    public Canvas MenuSett;

    public GameObject ActivaParti;

    public GameObject Flash;
    public GameObject CompraPj;
    public GameObject CompraAm;
    public GameObject  TocaStart;
    public GameObject  EligePj;
    public GameObject BloqueCompr;
    public GameObject Todopj;
    public GameObject BloqueWeapo;
    public GameObject MainCamera;

    public GameObject  MenuDead;

    private int partidas;
    public AudioSource miAudio;
    public AudioClip aPlay;
    
    public GameObject MenuSlot;
    public GameObject bSlot;
    public bool decompraS;
    public GameObject gmas;

	public GestorDatos miMAster;
	private bool jugado;
	int primeravez;

    public GameObject CarteExit;

    private bool usamenu;

    public GameObject elRegal;

    public OneSigSt miOne;

    /// <summary>
    /// Each event is raised without a null check, so each needs at least one subscriber before
    /// Estadeando reaches its case.
    /// </summary>
    public static event EstadoActual Moris, Jugando, EnPausa, Continuar, Menude;

    public GameObject tutorial;
    int usado;

    static public void CambiaEstado(Estados nestado) { if (estado == nestado) { return; } estado = nestado; }
    static public bool EsEStado(Estados nestado) { if (estado == nestado) { return true; } return false; }

    static public bool EsJugando { get { return EsEStado(Estados.Jugando); } }
    static public bool EsPausado { get { return EsEStado(Estados.EnPausa); } }
    static public bool EsMenu { get { return EsEStado(Estados.Menude); } }

    void Awake()
    {
    	usado = PlayerPrefs.GetInt("TutoIntro");

    	if(usado == 1)
    	{
    		tutorial.SetActive(false);
    	}
    	tutorial.SetActive(false);
        primeravez = PlayerPrefs.GetInt("GuardaPrimer");
        usamenu = true;

        // A zero "GuardaPrimer" marks the first launch: character 11 is selected and "Dogi" is
        // marked as owned, so miPlayer needs at least 12 entries; partidas then stays at 0 instead
        // of being loaded.
        if(primeravez == 0)
        {
            primeravez = 1;
            
            PlayerPrefs.SetInt("GuardaPrimer", 1);
                               
            PlayerNow = 11;
            PlayerPrefs.SetInt("PlayerActual", 11);

            PlayerPrefs.SetInt("Dogi", 1);
        }

        else
        {
            partidas = PlayerPrefs.GetInt("Partidas");
            PlayerNow = PlayerPrefs.GetInt("PlayerActual");
            SlecPlayer = miPlayer[PlayerNow];
        }
    }

    public void SacaLg()
    {
        menulg.SetActive(true);
        MenuSett.enabled = false;
    }

    public void QuitaLg() { menulg.SetActive(false); MenuSett.enabled = true; }

    public void CmbLg(string Lang)
    {
        Language.SwitchLanguage(Lang);
        // Reloading the scene makes the newly chosen language apply to all the text the scene
        // creates.
        SceneManager.LoadScene("Play");
    }

    void Start()
    {
       
        Logo.enabled = true;
    
        // The spawned character keeps its ControlHero disabled until play starts; if the prefab
        // has no Transform, miBoss falls back to this object.
        SlecPlayer = Instantiate(miPlayer[PlayerNow]) as GameObject;
        MueveLocos = SlecPlayer.GetComponent<ControlHero>();
        miBoss = SlecPlayer.GetComponent<Transform>();


        if (miBoss == null) { miBoss = this.gameObject.transform; }

        MueveLocos.enabled = false;

        CambiaEstado(Estados.Menude);
        estado = Estados.Menude;

        Estadeando(estado);

                contadorAds--;

        // With the counter starting at 5, the fifth scene load brings it to 0 and an ad is tried;
        // if none is ready the counter stays at or below 0, so every later load tries again.
        if (contadorAds <= 0)
        {
            ResetCont();
        }
        MenuSPj.enabled = false;
    }

    public void ResetCont()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show();            
            contadorAds = contadorReset;
        }
    }

    public void Muerto()
    {
        MenuDead.SetActive(true);
    }
	
	/// <summary>
	/// Turns on the flash, fades the logo in over 0.5 s, waits 0.8 s, starts a 1 s fade out and
	/// after one more frame enables the play menu.
	/// </summary>
	IEnumerator FadeOutLevelLabel(){
		Flash.SetActive(true);
		
		Logo.CrossFadeAlpha(1f, 0.5f, false);
		yield return new WaitForSeconds(0.8f);
		Logo.CrossFadeAlpha(0f, 1f, false);
		yield return null;
		MenuPlay.enabled = true;
	}
    
    public void Estadeando(Estados que)
    {
        switch(que)
        {
            case Estados.Menude:
                PlayerPrefs.SetInt("Sigue", 0);
                CambiaEstado(Estados.Menude);
                Logo.enabled = true;
                MenuDead.SetActive(false);
                TiraLocos.enabled = false;
                StartCoroutine(FadeOutLevelLabel());
                Manita.SetActive(true);
                Menude();
                break;
            case Estados.Jugando:
                CambiaEstado(Estados.Jugando);
                CarteExit.SetActive(false);
                MenuPlay.enabled = true;
                LogoOut.enabled = true;
                Manita.SetActive(false);
                CompraPj.SetActive(false);
                gmas.SetActive(false);
                CompraAm.SetActive(false);
                bSlot.SetActive(false);
                TiraLocos.enabled = true;
                MueveLocos.enabled = true;
                Jugando();
                break;

            case Estados.Continuar:
                // Continuendo goes back through the Jugando case, so the Jugando event fires
                // before Continuar.
                Continuendo();
                Continuar();
                break;

            case Estados.EnPausa:
                CambiaEstado(Estados.EnPausa);
                EnPausa();
                MueveLocos.enabled = false;
                break;
            case Estados.Morir:
                MenuDead.SetActive(true);
                CambiaEstado(Estados.Morir);
                // Saves and reports the score before listeners of Moris run.
                miMAster.Mandar();
                Moris();             
                MenuPlay.enabled = true;
                miOne.SendCosas();
                break;
        }
    }

    
    public void ComprasPJ()
    {
        MenuSlot.SetActive(false);
        MenuPlay.enabled = false;
        EligePj.SetActive(true);
        MenuSPj.enabled = true;
        gmas.SetActive(false);
        MenuWP.SetActive(false);
        BloqueCompr.SetActive(true);
        Todopj.SetActive(true);
        MainCamera.SetActive(false);
        BloqueWeapo.SetActive(false);
        // Only the character screen sets decompraS; aMain clears it before reloading the scene.
        decompraS = true;
    }

    public void ComprasWP()
    {
        MenuSlot.SetActive(false);
        EligePj.SetActive(false);
        MenuPlay.enabled = false;
        MenuSPj.enabled = false;
        gmas.SetActive(false);
        MenuWP.SetActive(true);

        BloqueCompr.SetActive(false);
        Todopj.SetActive(false);
        BloqueWeapo.SetActive(true);
        MainCamera.SetActive(false);
    }

    public void SlotsWin()
    {
        MenuSlot.SetActive(true);
        EligePj.SetActive(false);
        MenuPlay.enabled = false;
        MenuSPj.enabled = false;
        gmas.SetActive(false);
        MenuWP.SetActive(false);

        BloqueCompr.SetActive(false);
        Todopj.SetActive(false);
        BloqueWeapo.SetActive(false);
        MainCamera.SetActive(false);
    }

    public void aMain()
    {
        decompraS = false;
        SceneManager.LoadScene("Play");
    }
    public void aSetting()
    {
        MenuSett.enabled = true;
        MenuDead.SetActive(false);
        MenuPlay.enabled = false;
        elRegal.SetActive(false);
    }

    public void NoUpdate()
    {
        // Clears the shared score for a fresh run; Continuendo leaves it as it is, so a continued
        // run keeps its points.
        MasterCore.misPtos = 0;
        Flash.SetActive(false);
        TocaStart.SetActive(false);
        Manita.SetActive(false);
        miAudio.PlayOneShot(aPlay, 0.6f);
        MueveLocos.enabled = true;
        ActivaParti.SetActive(false);
        Estadeando(Estados.Jugando);
                
        // Each new or continued run adds one to the saved run count.
        partidas++;
        PlayerPrefs.SetInt("Partidas", partidas);
    }

    public void Continuendo()
    {
        miAudio.PlayOneShot(aPlay, 0.6f);
        MueveLocos.enabled = true;
        MenuDead.SetActive(false);
        Estadeando(Estados.Jugando);

        partidas++;
        PlayerPrefs.SetInt("Partidas", partidas);
    }

    public void Exit()
    {
        Application.Quit();
        
    }

    public void CancelExit()
    {
        CarteExit.SetActive(false);
    }

    /// <summary>
    /// Releases the Escape lock 1.4 s after the press that set it.
    /// </summary>
    IEnumerator CambiMn()
    {
        yield return new WaitForSeconds(1.4f);
        usamenu = true;
    }


    void Update()
    { 
        // A new coroutine starts for each accepted press, even if no branch below acts.
        if(Input.GetKeyDown(KeyCode.Escape) && usamenu)
        {
           StartCoroutine(CambiMn());
            if(estado == Estados.Menude  )
            {
                usamenu = false;
                CarteExit.SetActive(true);
            }

            // Each branch also needs usamenu to still be true, so a press causes only one change:
            // pausing clears it, which keeps the EnPausa branch from unpausing at once.
            if(estado == Estados.Jugando  && usamenu )
            {
               usamenu = false;
                Estadeando(Estados.EnPausa);
            }

            if(estado == Estados.EnPausa  && usamenu) 
            {
               usamenu = false;
                Estadeando(Estados.Jugando);
            }        
            
            // Escape on the death screen reloads the scene, which goes back to the menu.
            if(estado == Estados.Morir && usamenu)
            {
                SceneManager.LoadScene("Play");
            }
        }
    }
}
