/*
 * Marks the capture of the view that the zero-gravity intro's screen swipe wipes away
 * (FullscreenScreenSwipePostEffect keeps a reference to it).
 */
using UnityEngine;

public class ZeroGIntroCapture : MonoBehaviour
{
}
