/*
 * Unlocks SkateWithWholemealBread after the bread rides this object for more than 7 units. Trigger
 * events track which bread foot sections touch it, IsRiding adds mode, bread type and uprightness
 * checks, and FixedUpdate accumulates movement only while riding, resetting otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenriVik;

public class SkateboardAchievement : MonoBehaviour
{
    private Vector3? _lastPos = null;
    private Vector3 _accumulatedDistance = Vector3.zero;
    private HashSet<Collider> _feetTouching = new HashSet<Collider>();

	protected void FixedUpdate()
	{
	    if (IsRiding())
	    {
            if (_lastPos != null)
            {
                Vector3 distance = transform.position - _lastPos.Value;
                // Per-axis absolute values make back-and-forth motion add up; 0.1 units per step
                // passes 7 after 71 steps.
                distance = new Vector3(Mathf.Abs(distance.x),
                                       Mathf.Abs(distance.y),
                                       Mathf.Abs(distance.z));
                _accumulatedDistance += distance;

                if (_accumulatedDistance.magnitude > 7)
                {
                    var service = GameServices.Get<AchievementsService>();
                    // Without the service the object stays and retries on later steps.
                    if (service != null)
                    {
                        service.UnlockAchievement(LTAchievements.SkateWithWholemealBread);
                        Destroy(gameObject);
                    }
                }
            }
            _lastPos = transform.position;
	    }
	    else
	    {
            _lastPos = null;
            _accumulatedDistance = Vector3.zero;
	    }
	}

    private bool IsRiding()
    {
        var game = LTGame.Instance;
        return game != null &&
               _feetTouching.Count > 0 &&
               (game.CurrentLevel.GameMode == LTGameMode.Story ||
                game.CurrentLevel.GameMode == LTGameMode.FreeRoam &&
                GameManager.Instance._selectedFreeRoamBreadType == BreadTypes.Wholemeal) && 
               game.Bread.UprightFactor > 0.75f;
    }

	protected void OnTriggerEnter(Collider other)
	{
	    if (other.gameObject.layer == LayerMask.NameToLayer("Toast"))
	    {
            var section = other.attachedRigidbody.gameObject.GetComponent<BreadSection>();
            // Only the BL and BR bread sections count as feet.
            if (section != null &&
                (section.section == DynamicBreadTexture.BreadSectionBasic.BL ||
                section.section == DynamicBreadTexture.BreadSectionBasic.BR))
            {
                _feetTouching.Add(other);
            }
	    }
	}

    protected void OnTriggerExit(Collider other)
    {
        // HashSet.Remove ignores colliders that were never added.
        _feetTouching.Remove(other);
    }
}
