/*
 * Replacement for the localization package (Language). Reads the chosen language's strings from
 * Language.txt, shipped with the game's code in src/: a tab-separated table whose first line names
 * the languages. The choice is kept in PlayerPrefs under "Language".
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Language
{
    static string[][] tabla = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Language.txt")).Select(l => l.Split('\t')).ToArray();

    public static string Get(string key)
    {
        int columna = Array.IndexOf(tabla[0], PlayerPrefs.GetString("Language", tabla[0][1]));
        string[] fila = tabla.FirstOrDefault(f => f[0] == key);
        return fila == null || columna < 1 ? key : fila[columna];
    }

    public static void SwitchLanguage(string language) { PlayerPrefs.SetString("Language", language); }
}
