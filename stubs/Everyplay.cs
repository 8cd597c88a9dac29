// Stand-in for Everyplay, a video recording and sharing service. As on a desktop, it is not supported:
// nothing is recorded or shown; the metadata the game sets is kept so that it can be read back.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

    public static bool IsSupported() { return false; }
    public static bool IsRecording() { return false; }
    public static void StartRecording() { }
    public static void StopRecording() { }
    public static void SetMetadata(string key, object value) { Metadata[key] = value; }
    public static void ShowSharingModal() { Debug.Log("Everyplay is not supported on this platform"); }
    public static void ShowWithPath(string path) { Debug.Log("Everyplay is not supported on this platform"); }
}
