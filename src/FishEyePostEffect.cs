/*
 * Declares no members, so it behaves exactly as its base class FullScreenOverlayPostEffect.
 */
using UnityEngine;

public class FishEyePostEffect : FullScreenOverlayPostEffect {
}
