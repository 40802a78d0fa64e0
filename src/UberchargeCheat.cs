/*
 * Extends the invincibility cheat's hit response: it plays an "UberOn" sound that follows the
 * bread's root body and swaps the bread's material to _uberMaterial.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class UberchargeCheat : InvincibilityCheat
{
    [SerializeField]
    private Material _uberMaterial;

    protected override void OnHitByBread()
    {
        base.OnHitByBread();

        var audio = GameServices.Get<IAudioService>();
        audio.Play3DSoundFollowingTransform("UberOn", ZenriVik.LTGame.Instance.Bread.rootRb.transform);
        ZenriVik.LTGame.Instance.Bread.Model.Renderer.material = _uberMaterial;
    }
}
