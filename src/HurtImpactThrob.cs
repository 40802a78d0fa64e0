/*
 * Each frame copies Rate to the throb animator's speed and sends Intensity times Contribution to
 * the dolly-zoom camera modifier.
 */
using Engine;

using UnityEngine;

public class HurtImpactThrob : MonoBehaviour {
    [SerializeField] private Animator _throbAnimator;
    [SerializeField] private DollyZoomCameraModifier _cameraModifier;
    public float Intensity = 0f;
    public float Contribution = 0f;
    public float Rate = 1f;

    private void Update()
    {
        _throbAnimator.speed = Rate;
        _cameraModifier.Contribution = Intensity * Contribution;
    }
}
