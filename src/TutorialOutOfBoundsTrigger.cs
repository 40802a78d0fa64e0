/*
 * Handles the bread leaving the tutorial play area. Entering this trigger on the Toast layer only
 * broadcasts a TutorialOutOfBoundsSignal that carries this trigger. Respawn runs a coroutine that
 * fades to black, teleports the bread to the respawn point for the current tutorial step, resets
 * the camera angle to the current instruction's starting POV and fades back in.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Broadcast message that lets a receiver reach the trigger that fired.
/// </summary>
public class TutorialOutOfBoundsSignal : Engine.Systems.FSM.IStateSignal
{
    public TutorialOutOfBoundsTrigger Trigger;
    public TutorialOutOfBoundsSignal(TutorialOutOfBoundsTrigger trigger)
    {
        Trigger = trigger;
    }
}

public class TutorialOutOfBoundsTrigger : MonoBehaviour
{
    [SerializeField]
    private Transform _movementRespawnPosition;
    [SerializeField]
    private Transform _preciseMovementRespawnPosition;
    [SerializeField]
    private Transform _climbingRespawnPosition;
    [SerializeField]
    private Transform _nudgingRespawnPosition;
    [SerializeField]
    private Transform _jumpingRespawnPosition;
    [SerializeField]
    private TutorialBlackoutCanvas _blackoutCanvasGroup;
    private TutorialUIController _uiController;
    private TutorialPlayState _tutorialPlayState;

    [ExposedMethod("Respawn")]
    public string TestRespawn = "Respawn";

    private void Awake()
    {
        _uiController = FindObjectOfType<TutorialUIController>();
    }

    /// <summary>
    /// Also caches the tutorial play state that RespawnCoroutine uses straight after, so this call
    /// must come before the camera reset. Steps not listed in the switch leave the bread where it
    /// is.
    /// </summary>
    private void TeleportToSpawnTransform()
    {
        _tutorialPlayState = (TutorialPlayState)ZenriVik.LTGame.Instance.GameLogic.TutorialPlayState;  
        var tutorialStep = _tutorialPlayState.TutorialStep;
        var breadControl = ZenriVik.LTGame.Instance.Bread;
        switch (tutorialStep)
        {
            case TutorialSteps.Movement:
                {
                    breadControl.TeleportTo(_movementRespawnPosition);
                    break;
                }
            case TutorialSteps.PreciseMovement:
                {
                    breadControl.TeleportTo(_preciseMovementRespawnPosition);
                    break;
                }
            case TutorialSteps.Climbing:
                {
                    breadControl.TeleportTo(_climbingRespawnPosition);
                    break;
                }
            case TutorialSteps.Nudging:
                {
                    breadControl.TeleportTo(_nudgingRespawnPosition);
                    break;
                }
            case TutorialSteps.Jumping:
                {
                    breadControl.TeleportTo(_jumpingRespawnPosition);
                    break;
                }
        }
    }

    private IEnumerator RespawnCoroutine()
    {
        _blackoutCanvasGroup.FadeIn();
        // Waits for the fade-in to finish so the teleport happens while the screen is black.
        yield return new WaitForSeconds(_blackoutCanvasGroup.BlackoutInTime);
        TeleportToSpawnTransform();
        _tutorialPlayState.ZeroCameraAngle(_uiController.CurrentPanelInstruction.StartingCameraPOV);
        // Holds the black screen for BlackoutStayTime before fading back in.
        yield return new WaitForSeconds(_blackoutCanvasGroup.BlackoutStayTime);
        _blackoutCanvasGroup.FadeOut();
    }

    public void Respawn()
    {
        this.StartCoroutine(RespawnCoroutine());
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Checks the layer of the object that owns the collider's rigidbody, not the collider's
        // own object.
        var go = collider.attachedRigidbody.gameObject;
        if (go.layer == LayerMask.NameToLayer("Toast"))
        {
            ZenriVik.LTGame.Broadcast(new TutorialOutOfBoundsSignal(this));
        }
    }
}
