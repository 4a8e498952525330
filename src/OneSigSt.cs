/*
 * Loads several counters from PlayerPrefs in Awake. In Start, it sends the "LibeTraga" count to
 * OneSignal as the "SpecialSkinBought" tag. Start runs after Awake, so the value has already been
 * read. SendCosas sends each of those counters as a tag, as it stands in PlayerPrefs when called.
 */
using UnityEngine;

public class OneSigSt : MonoBehaviour
{
    int puntos, gemas, partidas, ads, regalados,cuantospj,packs;

    void Awake() {
        ads = PlayerPrefs.GetInt("Ads");
		puntos = PlayerPrefs.GetInt("Monos");
		gemas = PlayerPrefs.GetInt("Piedras");
		partidas = PlayerPrefs.GetInt("Partidas");
        regalados = PlayerPrefs.GetInt("Regalados");
        cuantospj= PlayerPrefs.GetInt("LibeTraga");
        packs = PlayerPrefs.GetInt("Pack");
    }

    void Start()
    {
		OneSignal.SendTag ("SpecialSkinBought", cuantospj.ToString ());
    }

    public void SendCosas()
    {
        foreach (string clave in new string[] { "Ads", "Monos", "Piedras", "Partidas", "Regalados", "LibeTraga", "Pack" })
        {
            OneSignal.SendTag(clave, PlayerPrefs.GetInt(clave).ToString());
        }
    }

}
