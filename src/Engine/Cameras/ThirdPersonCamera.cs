/*
 * Abstract camera base that adds a target transform, angle fields and a culling layer mask, plus
 * hooks for facing a direction, reporting a focal point and giving an ideal distance.
 */
using UnityEngine;

namespace Engine.Cameras
{
    public abstract class ThirdPersonCamera : CameraBase
    {
        public float angleY = -30f;
        public LayerMask cullingMask;
        public Transform target;

        public float angleX;
        public float angleZ;

        public abstract void FaceDirection(Vector3 direction);

        public abstract Vector3 GetFocalPoint();

        public Transform Target
        {
            get { return target; }
            set
            {
                // OnTargetChanged fires only on an actual change and receives both the old and new
                // values; writing the public target field directly bypasses it.
                if (target != value)
                {
                    var oldTarget = target;
                    target = value;
                    OnTargetChanged(oldTarget, target);
                }
            }
        }

        public virtual float GetIdealDistance()
        {
            return 1f;
        }

        protected virtual void OnTargetChanged(Transform oldTarget, Transform newTarget)
        {

        }
    }
}
