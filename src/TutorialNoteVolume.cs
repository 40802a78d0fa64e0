/*
 * Tracks whether the player's bread is inside this trigger, counting only bodies whose controller
 * has a TutorialBread. TutorialBread reads this flag and DepthOfFieldTarget to choose the focused
 * note.
 */
using UnityEngine;

public class TutorialNoteVolume : MonoBehaviour
{
    public bool ContainsPlayerBread;
    public Transform DepthOfFieldTarget;

    private void OnTriggerEnter(Collider collider)
    {
        BreadBody body = BreadBody.Find(collider);
        // Colliders with no matching BreadBody are ignored.
        if (body != null)
        {
            //is the bread a valid bread (this is purely for the tutorial)
            TutorialBread player = body.Controller.GetComponent<TutorialBread>();
            if (player != null)
            {
                ContainsPlayerBread = true;
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        BreadBody body = BreadBody.Find(collider);
        if (body != null)
        {
            TutorialBread player = body.Controller.GetComponent<TutorialBread>();
            if (player != null)
            {
                ContainsPlayerBread = false;
            }
        }
    }
}
