/*
 * Thin static wrappers over Unity's PlayerPrefs, passing the same keys and defaults straight
 * through.
 */
using UnityEngine;

public static class SecurityPlayerPrefs
{
    public static int GetInt(string key, int def) { return PlayerPrefs.GetInt(key, def); }
    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    /// <summary>
    /// Bools are stored as int 1 or 0; any other stored int reads back as false.
    /// </summary>
    public static bool GetBool(string key, bool def) { return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1; }
    public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    public static string GetString(string key, string def) { return PlayerPrefs.GetString(key, def); }
    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
}
