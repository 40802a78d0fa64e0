using UnityEngine;

namespace Host
{
    /// <summary>
    /// A level's bread as its scene holds it: the control with its corners, its model (a root rigid body with a
    /// section and four corner bodies), its health and handles, and the playable marker.
    /// </summary>
    public static class Bread
    {
        public static BreadControl Build(GameObject parent)
        {
            var breadObject = Boot.Child(parent, "Bread");
            breadObject.SetActive(false);
            var control = Boot.Add<BreadControl>(breadObject);
            control.BreadTransform = Boot.Child(breadObject, "Bread Transform").transform;   // follows the model's root: not its parent
            control.health = Boot.Add<BreadHealth>(breadObject);
            var texture = Boot.Add<DynamicBreadTexture>(breadObject);
            texture.breadHealth = control.health;
            texture.mesh = SliceMesh();
            control.HandlesUIPrefab = Boot.Prefab<BreadHandlesUI>("Bread Handles");
            Boot.Set(control, "_invincibilityParticleSystemParent", Boot.Child(breadObject, "Invincibility Particles"));

            var model = Boot.Add<BreadModel>(Boot.Child(breadObject, "Model"));
            var root = Boot.Child(model.gameObject, "Root");
            root.tag = "BreadRoot";
            model.RootRigidbody = control.rootRb = Boot.Add<Rigidbody>(root);
            var section = Boot.Child(root, "Section");
            Boot.Add<BreadSection>(section);
            Boot.Add<BoxCollider>(section);
            control.corners = new BreadControl.BreadCorner[4];
            for (int i = 0; i < 4; i++)
            {
                var side = (BreadCorners)i;
                var cornerObject = Boot.Child(root, side + " Corner");
                var corner = new BreadModel.Corner
                {
                    Side = side,
                    Rigidbody = Boot.Add<Rigidbody>(cornerObject),
                    CornerCenter = cornerObject.transform,
                    JointPosition = cornerObject.transform,
                };
                Boot.Set(model, side + "Corner", corner);
                control.corners[i] = new BreadControl.BreadCorner { CornerType = side };
            }
            Boot.Set(control, "_model", model);

            control.Camera = Rig(breadObject, control, root.transform);

            var playable = Boot.Add<PlayableBread>(breadObject);
            playable.Bread = control;
            breadObject.SetActive(true);
            return control;
        }

        /// <summary>
        /// The bread's camera rig: a tracking play camera on the model's root, then its modifiers in order (look around,
        /// shake, sway, hurt shake, the intro override, the tension dolly with the circuit's speed dolly, the circuit's
        /// intro dolly).
        /// </summary>
        private static GameCamera Rig(GameObject breadObject, BreadControl control, Transform target)
        {
            var rigObject = Boot.Child(breadObject, "Camera Rig");
            var rig = Boot.Add<GameCamera>(rigObject);
            var play = Boot.Add<TrackingCamera>(Boot.Child(rigObject, "Play Camera"));
            play.Bread = control;
            play.target = target;
            play.angleY = 0f;   // the tracking camera turns by angleY each frame (input's yaw), not a pitch
            rig.PlayCamera = play;
            rig.LookAroundCamera = Boot.Add<PivotCameraModifier>(Boot.Child(rigObject, "Look Around"));
            rig.ShakeCamera = Shake(rigObject, "Shake");
            rig.SwayCamera = Shake(rigObject, "Sway");
            rig.HurtShake = Shake(rigObject, "Hurt Shake");
            rig.OverrideModifier = Boot.Add<OverrideCameraModifier>(Boot.Child(rigObject, "Override"));
            var tension = Boot.Child(rigObject, "Tension");
            rig.TensionModifier = Boot.Add<DollyZoomCameraModifier>(tension);
            Boot.Add<BagelSpeedDolly>(tension).enabled = false;
            Boot.Add<CircuitIntroDollyCamera>(Boot.Child(rigObject, "Circuit Intro Dolly"));
            return rig;
        }

        private static CameraShakeCamera Shake(GameObject rigObject, string name)
        {
            var shakeObject = Boot.Child(rigObject, name);
            var shake = Boot.Add<CameraShakeCamera>(shakeObject);
            Boot.Set(shake, "_shakeTransform", Boot.Child(shakeObject, name + " Transform").transform);
            return shake;
        }

        /// <summary>
        /// The slice's mesh: a vertex in each of the sixteen toasting sections (top/bottom, front/back, four across).
        /// </summary>
        private static Mesh SliceMesh()
        {
            var vertices = new Vector3[16];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = new Vector3(-0.5f + 0.3f * (i % 4), i >= 8 ? 0.1f : -0.1f, (i / 4) % 2 == 1 ? -0.2f : 0.2f);
            }
            return new Mesh { name = "Slice", vertices = vertices };
        }
    }
}
