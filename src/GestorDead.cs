/*
 * The death screen. While enabled it listens to GestorCosas.Moris, Menude and Continuar. On Moris
 * it shows the run's points and turns the reward on; Menude and Continuar turn the reward off.
 * Entrega gives the reward: its gems go to MasterCore.misDiam and "Piedras", and "Regalados"
 * counts one more.
 */
using UnityEngine;
using UnityEngine.UI;

public class GestorDead : MonoBehaviour
{
    public Text TxPuntos;
    public GameObject elRegal;
    public int gemasRegalo = 10;

    void OnEnable()
    {
        GestorCosas.Moris += Muerto;
        GestorCosas.Menude += Quita;
        GestorCosas.Continuar += Quita;
    }

    void OnDisable()
    {
        GestorCosas.Moris -= Muerto;
        GestorCosas.Menude -= Quita;
        GestorCosas.Continuar -= Quita;
    }

    void Muerto()
    {
        TxPuntos.text = MasterCore.misPtos.ToString();
        elRegal.SetActive(true);
    }

    void Quita()
    {
        elRegal.SetActive(false);
    }

    public void Entrega()
    {
        MasterCore.misDiam += gemasRegalo;
        PlayerPrefs.SetInt("Piedras", MasterCore.misDiam);
        PlayerPrefs.SetInt("Regalados", PlayerPrefs.GetInt("Regalados") + 1);
    }
}
