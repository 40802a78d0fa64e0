/*
 * Drives the car's rigidbody from an animated transform and plays the bump effect. FixedUpdate
 * moves CarRigidBody to the animator object's pose each physics step, so the animation, not
 * physics, decides where the car is. HitBump fires the animator's Bump trigger when there is an
 * animator. It then starts, through OnHitBump, a coroutine that moves the boot hinge to the open
 * pose.
 */
using UnityEngine;
using System.Collections;

public class CarBody : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    public Rigidbody CarRigidBody;

    public Rigidbody BootHinge;
    public Transform OpenedBootTransform;
    public Vector3 BootOpenRotation;
    public float BootPopDuration = .5f;

    [ExposedMethod("HitBump")]
    public string TestPopBoot = "Pop the Boot";

    /// <summary>
    /// Starts the boot pop without the animator trigger. Each call starts another coroutine from
    /// the hinge's current pose.
    /// </summary>
    public void OnHitBump()
    {
        StartCoroutine(PopBootRoutine());
    }

    public void HitBump()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Bump");
        }
        OnHitBump();
    }

    private IEnumerator PopBootRoutine()
    {
        // Captures the starting pose so the interpolation runs from wherever the boot is toward
        // OpenedBootTransform.
        Quaternion startingRotation = BootHinge.transform.rotation;
        Vector3 startingPosition = BootHinge.transform.position;
        float elapsedTime = 0;
        while (elapsedTime <= BootPopDuration)
        {
            elapsedTime += Time.deltaTime;
            // With BootPopDuration 0.5, the hinge is halfway in both rotation and position after
            // 0.25 s.
            float progressPct = Mathf.Clamp01(elapsedTime / BootPopDuration);

            BootHinge.transform.rotation = Quaternion.Slerp(startingRotation, OpenedBootTransform.rotation, progressPct);
            BootHinge.transform.position = Vector3.Lerp(startingPosition, OpenedBootTransform.position, progressPct);
            yield return null;
        }

        BootHinge.transform.rotation = OpenedBootTransform.rotation;
        BootHinge.transform.position = OpenedBootTransform.position;
    }

    void FixedUpdate()
    {
        if (CarRigidBody != null && _animator != null)
        {
            CarRigidBody.MovePosition(_animator.transform.position);
            CarRigidBody.MoveRotation(_animator.transform.rotation);
        }
    }
}
