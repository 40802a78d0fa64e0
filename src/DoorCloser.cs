/*
 * Trigger volume that settles a door's Rigidbody: while the door is inside and moving, it is
 * pushed along this object's forward axis, and once it is nearly still it is pinned with a
 * FixedJoint. Entering and leaving the trigger can each play a 3D sound through the audio service.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class DoorCloser : MonoBehaviour
{
    [SerializeField]
    private Rigidbody _doorRigidbody;

    [SerializeField]
    private bool _playSoundWhenClosed;

    [SerializeField]
    private string _closedSoundId;

    [SerializeField]
    private bool _playSoundWhenOpened;

    [SerializeField]
    private string _openedSoundId;

    [SerializeField]
    private float _forceMagnitude;

    protected void OnTriggerEnter(Collider col)
    {
        if (_playSoundWhenClosed && col.attachedRigidbody == _doorRigidbody)
        {
            // The flag takes PlaySound's result, so the sound plays on later entries only while
            // the service call keeps reporting true.
            _playSoundWhenClosed = PlaySound(_closedSoundId);
        }
    }

    protected void OnTriggerExit(Collider col)
    {
        if (_playSoundWhenOpened && col.attachedRigidbody == _doorRigidbody)
        {
            _playSoundWhenOpened = PlaySound(_openedSoundId);
        }
    }

    protected void OnTriggerStay(Collider col)
    {
        if (col.attachedRigidbody == _doorRigidbody)
        {
            if (_doorRigidbody.velocity.magnitude > 0.1f)
            {
                _doorRigidbody.AddForceAtPosition(transform.forward * _forceMagnitude, transform.position);
            }
            else if (_doorRigidbody.GetComponent<FixedJoint>() == null)
            {
                FixedJoint fj = _doorRigidbody.gameObject.AddComponent<FixedJoint>();
                fj.breakForce = _forceMagnitude;
            }
        }
    }

    private bool PlaySound(string soundId)
    {
        return GameServices.Try<IAudioService>(service =>
        {
            service.Play3DSoundAtPosition(soundId, transform.position);
        });

    }
}
