/*
 * On Start, this hides the stats bar and control overlays and waits _delayBeforeEndPopUp seconds.
 * It then plays a sound and writes a fixed value into the bread's health coverage.
 */
using UnityEngine;
using System.Collections;

using ZenriVik;

public class PetrolStationExplosion : MonoBehaviour
{
    [SerializeField] private float _delayBeforeEndPopUp;

    private IEnumerator EndLevelWithExplosion()
    {
        LTGame.Instance.HUDView.StatsBar.Hide(true);
        GameManager.Instance.ShowControlOverlays = false;
        yield return new WaitForSeconds(_delayBeforeEndPopUp);
        AudioService.PlayUISound("ReachedMinimumCoverage");
        LTGame.Instance.Bread.health.coverage = 11.22f;
    }

    void Start ()
    {
        StartCoroutine(EndLevelWithExplosion());
    }
}
