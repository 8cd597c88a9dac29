using UnityEngine;

public class ParticlesAttractNormalTime : MonoBehaviour
{
    //On each StarFlow particle system: the particles fly to the magnet (the HUD target of the flow)
    Transform MagnetTransform;

    /// <summary>
    /// Replaces the previously set magnet; a null argument is stored unchanged.
    /// </summary>
    public void SetMagnetTransform(Transform magnet)
    {
        MagnetTransform = magnet;
    }
}
