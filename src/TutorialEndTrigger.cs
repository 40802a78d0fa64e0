using UnityEngine;
using ZenriVik;
using Debug = UnityEngine.Debug;


/// <summary>
/// Tutorial end trigger is triggered at the end of a tutorial step to move on to the next step or to complete the tutorial.
/// </summary>
public class TutorialEndTrigger : MonoBehaviour
{
    [SerializeField]
    private Transform _nextTutorialPosition;
    [SerializeField]
    private TutorialBlackoutCanvas _blackoutCanvasGroup;
    [SerializeField]
    private bool _requiresBreadCenter;

    //  Fade to black when the bread enters, then continue with the transition
    private void OnTriggerEnter(Collider collider)
    {
        GameObject breadContainer = collider.attachedRigidbody.gameObject;
        if (breadContainer.layer == LayerMask.NameToLayer("Toast"))
        {
            if (_requiresBreadCenter && breadContainer.GetComponent<BreadModel>() == false)
            {
                return;
            }
            //Deactivate the trigger's collider
            GetComponent<Collider>().enabled = false;
            _blackoutCanvasGroup.FadeIn(OnBreadEnteredTrigger);
        }
    }

    /// <summary>
    /// Transition to either next tutorial step or the end of the tutorial.
    /// </summary>
    private void OnBreadEnteredTrigger()
    {
        if (_nextTutorialPosition != null)
        {
            //transition to the next tutorial, teleporting the bread there
            LTGame.Instance.Bread.TeleportTo(_nextTutorialPosition);
            LTGame.Broadcast(new TutorialStepComplete());
        }
        else
        {
            //the tutorial is finished
            LTGame.Broadcast(new TutorialLevelComplete());
        }

        //Turning the trigger off
        gameObject.SetActive(false);
        //reset the camera field of view
        BreadControl bread = LTGame.Instance.Bread;
        TrackingCamera cam = bread.Camera.PlayCamera as TrackingCamera;
        cam.SetPOV(90);
    }

    void Start()
    {
        var col = GetComponent<Collider>();
        col.isTrigger = true;
    }
}
