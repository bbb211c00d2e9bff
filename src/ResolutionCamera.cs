/*
 * Switches the game to fullscreen 1920 by 1080 when it starts.
 */
using UnityEngine;

public class ResolutionCamera : MonoBehaviour
{
    private void Start()
    {
        Screen.SetResolution(1920, 1080, true);
    }
}
