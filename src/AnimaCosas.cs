/*
 * A collider tagged "Gema" plays the pop animation and adds one to MasterCore.misDiam, which is
 * saved under "Piedras", the balance key the slot machine reads.
 */
using UnityEngine;

public class AnimaCosas : MonoBehaviour {

    public Animation miAnimGem;
    void OnTriggerEnter(Collider bala)
    {
        if(bala.gameObject.tag=="Gema")
        {
            miAnimGem.Play("GemaPopTxt");
            MasterCore.misDiam++;
            PlayerPrefs.SetInt("Piedras", MasterCore.misDiam);
        }  
    }
}
