// Stand-in for the AdsByUnity ad service wrapper. No ads are shown here: ShowAd only reports it.
using UnityEngine;

public class AdsByUnity : MonoBehaviour
{
    public static AdsByUnity ABU;
    public void ShowAd(string zone) { Debug.Log("No ad shown (" + zone + ")"); }
}
