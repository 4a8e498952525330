/*
 * Keeps the scene's prefabs and reuses their instances. Spawn finds the prefab by name or takes it
 * as given, turns on an inactive instance of it or makes a new one, and places it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour
{
    public GameObject[] prefabs;
    static PoolManager miPool;
    Dictionary<GameObject, List<GameObject>> hechos = new Dictionary<GameObject, List<GameObject>>();

    void Awake()
    {
        miPool = this;
    }

    public static GameObject Spawn(string nombre, Vector3 sitio)
    {
        return Spawn(nombre, sitio, Quaternion.identity);
    }

    public static GameObject Spawn(string nombre, Vector3 sitio, Quaternion giro)
    {
        foreach (GameObject prefab in miPool.prefabs)
        {
            if (prefab.name == nombre) { return Spawn(prefab, sitio, giro); }
        }
        return null;
    }

    public static GameObject Spawn(GameObject prefab, Vector3 sitio, Quaternion giro)
    {
        if (!miPool.hechos.ContainsKey(prefab)) { miPool.hechos[prefab] = new List<GameObject>(); }
        List<GameObject> lista = miPool.hechos[prefab];
        GameObject uno = lista.Find(go => !go.activeSelf);
        if (uno == null)
        {
            uno = Instantiate(prefab, sitio, giro) as GameObject;
            lista.Add(uno);
            return uno;
        }
        uno.transform.position = sitio;
        uno.transform.rotation = giro;
        uno.SetActive(true);
        return uno;
    }
}
