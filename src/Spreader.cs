/*
 * Applies a spread to toast. On a trigger or collision with a Toast-layer object that has a
 * SpreadableSection, it asks the section to check for spread at this transform with the emit
 * amount. It adds _spreadPointsValuePerSection to the score's spread total only when that check
 * returns true.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Spreader : MonoBehaviour
{
    [SerializeField]
    private Spread _spread;

    [SerializeField]
    private float _spreadPointsValuePerSection = .125f;

    [SerializeField]
    private int _emitAmount = 5;

    void OnTriggerEnter(Collider other)
    {
        // A trigger reports the child collider, so the layer and section are read from the
        // attached rigidbody's object instead.
        if (other.attachedRigidbody != null && other.attachedRigidbody.gameObject.layer == LayerMask.NameToLayer("Toast"))
        {
            SpreadableSection section = other.attachedRigidbody.gameObject.GetComponent<SpreadableSection>();
            if (section == null)
            {
                return;
            }
            if (section.CheckSectionForSpread(this.transform, this._spread, this._emitAmount))
            {
                ZenriVik.LTGame.Instance.Score.UpdateSpreads(_spread, this._spreadPointsValuePerSection);
            }

        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Collision.gameObject is the rigidbody's object when there is one, so this lookup matches
        // the trigger path.
        if (other.gameObject.layer == LayerMask.NameToLayer("Toast"))
        {
            SpreadableSection section = other.gameObject.GetComponent<SpreadableSection>();
            if (section == null)
            {
                return;
            }
            if (section.CheckSectionForSpread(this.transform, this._spread, this._emitAmount))
            {
                ZenriVik.LTGame.Instance.Score.UpdateSpreads(_spread, this._spreadPointsValuePerSection);
            }

        }
    }
}
