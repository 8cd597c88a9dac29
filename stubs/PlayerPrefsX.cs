// Stand-in for PlayerPrefsX, the community PlayerPrefs helper: booleans stored through PlayerPrefs as 1 or 0.
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }
    public static bool GetBool(string name) { return PlayerPrefs.GetInt(name) == 1; }
}
