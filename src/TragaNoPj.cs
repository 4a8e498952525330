/*
 * Runs a gem-paid slot machine. Start loads the gem balance and win count from PlayerPrefs and
 * subscribes to the SWP_SlotMachine events on the same GameObject. Rueda charges 20 gems and spins
 * the reels. Once OnReelsFinished sets parado, each of the six nudge methods charges the current
 * price through MuesCoste, and that price doubles after each nudge. OnMiddleMatch sets ganado,
 * which blocks further nudges until the next spin, and unlocks the first reel's middle item by
 * name. Each balance change is saved back under "Piedras".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TragaNoPj : MonoBehaviour
{
	int Gemas;
	public Text TxGemas;
	public Text TxAviso,TxCoste;
	public Image[] Avances;
	string col1,col2,col3;
	bool parado, tienes, ganado,empezado;
	public string WinPArti;
	public Transform sitio;
    /// <summary>
    /// costeini is the price of the next nudge. Rueda resets it to 20, and MuesCoste doubles it.
    /// </summary>
    int costeini = 20,cuantospj;

	void Start()
	{
		cuantospj = PlayerPrefs.GetInt("LibeTraga");

		empezado = false;
		ganado = false;
		// These handlers are removed again in OnDestroy, so hiding and showing the panel keeps them.
		GetComponent<SWP_SlotMachine>().OnReelStart += OnReelStart;
		GetComponent<SWP_SlotMachine>().OnReelsFinished += OnReelsFinished;
		GetComponent<SWP_SlotMachine>().OnMiddleMatch += OnMiddleMatch;
		Gemas = PlayerPrefs.GetInt("Piedras");
		// The grey tint shows that the reels have not stopped yet. OnReelsFinished turns it
		// yellow.
		foreach (Image img in Avances) {
			img.GetComponent<Image> ().color = Color.grey;
		}
        TxAviso.text = Language.Get("COSTE");
        TxCoste.text =costeini+" Gem";

		UpdateCoin();
	}
	
	void UpdateCoin()
	{
		tienes = Gemas > 0 ? tienes : !tienes;
		TxGemas.text = Gemas.ToString();
		// Once a spin has started and has not been won, the cost text shows the current nudge
		// price, which replaces whatever label the caller set just before.
		if (empezado && !ganado) {
			TxAviso.text = Language.Get("COSTE");
			TxCoste.text = costeini+" Gem";
		}
	}
	public void dameMoneda(){
		// Tops up by 1000 only while the balance is below 2000. For example, 1500 becomes 2500,
		// and at 2500 nothing is added.
		if (Gemas < 2000) {
			Gemas += 1000;
			PlayerPrefs.SetInt ("Piedras", Gemas);
			UpdateCoin();
		}else{
			TxAviso.text = "...";
			TxCoste.text = string.Empty;
		}
	}
		
	public void Rueda(){
		ganado = false;
		empezado = true;
		// Any positive balance allows a spin, even one below 20. For example, 5 gems drops to 0.
		if (Gemas>0) {
            costeini = 20;
            Gemas = Gemas > 20 ? Gemas - 20 : 0;
			parado=false;
			GetComponent<SWP_SlotMachine>().StartStopReels();
			PlayerPrefs.SetInt ("Piedras", Gemas);
		}
		if (Gemas < 0) {
			Gemas = 0;
		}
		
		UpdateCoin();
	}
	public void UpdaGema(int ngemas){
		Gemas = ngemas;
		
		TxGemas.text = Gemas.ToString();
		print (ngemas);
		PlayerPrefs.SetInt ("Piedras", ngemas);
		UpdateCoin();
	}
	public void Salir(){
		SceneManager.LoadScene("Play");
	}

	/// <summary>
	/// Charges the current price, then doubles it while it is under 200. The charges run 20, 40,
	/// 80, 160, 320, and stay at 320 after that, because 320 is not below 200. UpdateCoin then
	/// replaces the label with the doubled price.
	/// </summary>
	private void MuesCoste(){
        Gemas = Gemas > costeini ? Gemas - costeini : 0;

		TxAviso.text = Language.Get("COSTE");
		TxCoste.text = costeini+" Gem";
        if (costeini<200) {
            costeini *= 2;
        }
		
		PlayerPrefs.SetInt("Piedras", Gemas);
		
		UpdateCoin();

	}

	public void Rul1Up(){
		// Nudges need a positive balance, stopped reels and no win yet. The second NudgeReels
		// argument picks the reel by index, 0 to 2.
		if (Gemas > 0 && parado && !ganado) {
			MuesCoste ();
			GetComponent<SWP_SlotMachine>().NudgeReels(true,0);
		}
	}

	public void Rul1Down(){
		if (Gemas > 0 && parado && !ganado) {
			MuesCoste ();
			GetComponent<SWP_SlotMachine>().NudgeReels(false,0);
		
		}
	}

	public void Rul2Up(){
		if (Gemas > 0 && parado && !ganado) {
			MuesCoste ();
			GetComponent<SWP_SlotMachine>().NudgeReels(true,1);
		}
	}

	public void Rul2Down(){
		if (Gemas > 0 && parado && !ganado) {
			MuesCoste ();
			GetComponent<SWP_SlotMachine>().NudgeReels(false,1);
		}
	}

	public void Rul3Up(){
		if (Gemas > 0 && parado && !ganado) {
			MuesCoste ();
			GetComponent<SWP_SlotMachine>().NudgeReels(true,2);
		}
	}

	public void Rul3Down(){
		if (Gemas > 0 && parado && !ganado) {
			MuesCoste ();
			GetComponent<SWP_SlotMachine>().NudgeReels(false,2);
		}
	}
	
	private void OnReelStart( GameObject go )
	{
		TxAviso.text = "GOOD LUCK!!";
		TxCoste.text = "GOOD LUCK!!";
	}
	private void OnReelsFinished( GameObject go )
	{
		// parado stays true until the next Rueda, so nudges remain allowed between spins.
		parado = true;
		foreach (Image img in Avances) {
			img.GetComponent<Image> ().color = Color.yellow;
		}

		SWP_SlotMachine sm = GetComponent<SWP_SlotMachine>();
		
		// Diagonal lines only produce a log entry. Only a middle-row match, through OnMiddleMatch,
		// unlocks anything.
		if( sm.AllReels[0].GetTopReelItemValue() == sm.AllReels[1].GetMiddleReelItemValue() && sm.AllReels[1].GetMiddleReelItemValue()== sm.AllReels[2].GetBottomReelItemValue()  )
			Debug.Log("(* * * * *  DIAGONAL DOWN ("+ sm.AllReels[1].GetMiddleReelItemName() +") MATCH  * * * * *)" );
		else
		if( sm.AllReels[0].GetBottomReelItemValue() == sm.AllReels[1].GetMiddleReelItemValue() && sm.AllReels[1].GetMiddleReelItemValue()== sm.AllReels[2].GetTopReelItemValue()  )
			Debug.Log("(* * * * *  DIAGONAL UP ("+ sm.AllReels[1].GetMiddleReelItemName() +") MATCH  * * * * *)" );
	}
	
	private void OnMiddleMatch( GameObject go )
	{
		// ganado gates the nudge methods and also stops UpdateCoin from overwriting the win text.
		ganado = true;
		SWP_SlotMachine sm = GetComponent<SWP_SlotMachine>();

		PoolManager.Spawn (WinPArti, sitio.position);
		// The name of reel 0's middle item becomes a PlayerPrefs key set to 1. The counter under
		// "LibeTraga" records one more win.
		col1 = sm.AllReels [0].GetMiddleReelItemName ();
		cuantospj++;
		PlayerPrefs.SetInt("LibeTraga",cuantospj);
		TxAviso.text = Language.Get ("WINPJ");

		TxCoste.text = col1;
		PlayerPrefs.SetInt (col1, 1);
		
	}
	
	void OnDestroy()
	{
		// Mirrors the subscriptions made in Start.
		GetComponent<SWP_SlotMachine>().OnReelStart -= OnReelStart;
		GetComponent<SWP_SlotMachine>().OnReelsFinished -= OnReelsFinished;
		GetComponent<SWP_SlotMachine>().OnMiddleMatch -= OnMiddleMatch;
	}
}
