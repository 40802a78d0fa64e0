using UnityEngine;
using UnityEngine.Internal;

namespace Host
{
    /// <summary>
    /// A level's bread as its scene holds it: the control with its corners, its model (a root rigid body with eight
    /// toasting sections and four corner bodies, on the "Toast" layer), its health and handles, and the playable
    /// marker; and what is round it where a level starts.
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
            texture.burnRateModifier = 1f;
            control.HandlesUIPrefab = Boot.Prefab<BreadHandlesUI>("Bread Handles");
            // Takes edibility while a section touches a hurter; tells the game once the bread is inedible.
            var hurt = Boot.Add<BreadHurtController>(breadObject);
            Boot.Set(hurt, "_bread", control);
            hurt.HurtRampDuration = 1f;
            Boot.Set(control, "_invincibilityParticleSystemParent", Boot.Child(breadObject, "Invincibility Particles"));

            var model = Boot.Add<BreadModel>(Boot.Child(breadObject, "Model"));
            var root = Boot.Child(model.gameObject, "Root");
            root.tag = "BreadRoot";
            model.RootRigidbody = control.rootRb = Boot.Add<Rigidbody>(root);
            Sections(root, texture);
            control.corners = new BreadControl.BreadCorner[4];
            for (int i = 0; i < 4; i++)
            {
                var side = (BreadCorners)i;
                var cornerObject = Boot.Child(root, side + " Corner");
                // At the slice's corners: the top ones at +x, the left ones at +z (as its toasting sections lie).
                cornerObject.transform.localPosition = new Vector3(i < 2 ? 0.6f : -0.6f, 0f, i % 2 == 0 ? 0.4f : -0.4f);
                var corner = new BreadModel.Corner
                {
                    Side = side,
                    Rigidbody = Boot.Add<Rigidbody>(cornerObject),
                    CornerCenter = cornerObject.transform,
                    JointPosition = cornerObject.transform,
                };
                Boot.Set(model, side + "Corner", corner);
                // Its keys (the traversal actions of its grab and pivot) and gamepad buttons.
                control.corners[i] = new BreadControl.BreadCorner
                {
                    CornerType = side,
                    holdAction = TraversalKeyBindings.Actions.GrabTL + i,
                    pivotAction = TraversalKeyBindings.Actions.PivotTL + i,
                    genericGamepadGrabButton = GamepadGrabs[i],
                    genericGamepadPivotButton = GamepadPivots[i],
                    maxDistanceFromBreadRoot = 1f,
                };
            }
            Boot.Set(control, "_model", model);
            // A corner within its reach of anything but the bread grips it, for five seconds of grip that comes back when
            // let go; a traversal key bumps the grounded bread, or turns it about its gripping corners.
            control.everythingButBread = control.NonBreadMask = ~(1 << ToastLayer);
            control.BreadMask = 1 << ToastLayer;
            control.attachRadius = 0.2f;
            control.totalGrabTime = 5f;
            control.grabTimeIncreaseRate = 1f;
            control.delayBeforeGrabRegenerates = 0.5f;
            control.bumpPower = 2f;
            control.bumpGap = 0.5f;
            control.rootTorquePower = 10f;
            control.dynamicDriveMultiplier = 1f;

            EngineLoop.DefineLayer(ToastLayer, "Toast");
            foreach (var part in model.GetComponentsInChildren<Transform>(true))
            {
                part.gameObject.layer = ToastLayer;
            }

            control.Camera = Rig(breadObject, control, root.transform);

            var playable = Boot.Add<PlayableBread>(breadObject);
            playable.Bread = control;
            breadObject.SetActive(true);
            return control;
        }

        private static readonly Engine.Input.Devices.Generic.Buttons[] GamepadGrabs =
        {
            Engine.Input.Devices.Generic.Buttons.Action3, Engine.Input.Devices.Generic.Buttons.Action4,
            Engine.Input.Devices.Generic.Buttons.Action1, Engine.Input.Devices.Generic.Buttons.Action2,
        };

        private static readonly Engine.Input.Devices.Generic.Buttons[] GamepadPivots =
        {
            Engine.Input.Devices.Generic.Buttons.LeftTrigger, Engine.Input.Devices.Generic.Buttons.RightTrigger,
            Engine.Input.Devices.Generic.Buttons.LeftBumper, Engine.Input.Devices.Generic.Buttons.RightBumper,
        };

        /// <summary>
        /// The layer the bread's model is on; the bread's ground checks look at every layer but this.
        /// </summary>
        public const int ToastLayer = 8;

        /// <summary>
        /// The slice's eight toasting sections, four along it (as the texture's sections run along x) on each side of
        /// it: each a box that finds the ground under it, toasts its part of the texture, and smokes when it burns.
        /// </summary>
        private static void Sections(GameObject root, DynamicBreadTexture texture)
        {
            for (int i = 0; i < 8; i++)
            {
                var sectionObject = Boot.Child(root, (DynamicBreadTexture.BreadSectionBasic)i + " Section");
                sectionObject.transform.localPosition = new Vector3(-0.45f + 0.3f * (i % 4), 0f, i >= 4 ? -0.2f : 0.2f);
                var section = Boot.Add<BreadSection>(sectionObject);
                section.section = (DynamicBreadTexture.BreadSectionBasic)i;
                section.dynamicBurnTexture = texture;
                section.collider = Boot.Add<BoxCollider>(sectionObject);
                ((BoxCollider)section.collider).size = new Vector3(0.3f, 0.2f, 0.4f);
                section.everythingButBread = ~(1 << ToastLayer);
                section.groundCheckDistance = 0.2f;
                section.smokeParticles = Boot.Add<ParticleSystem>(Boot.Child(sectionObject, "Smoke"));
                section.particleEmissionRate = 10f;
            }
        }

        /// <summary>
        /// What a level has round the bread where it starts (but the space battle, out in space): a floor under it and,
        /// where the mode toasts the bread (story but the epilogue, zero gravity, tutorial), a toaster's heat about it
        /// that browns both sides.
        /// </summary>
        public static void Surroundings(GameObject levelObject, ZenriVik.Level level)
        {
            if (level.Venue == LTVenue.May4th)
            {
                return;
            }
            var floor = Boot.Child(levelObject, "Floor");
            floor.transform.position = new Vector3(0f, -0.6f, 0f);
            Boot.Add<BoxCollider>(floor).size = new Vector3(100f, 1f, 100f);
            var mode = level.GameMode;
            if (mode != LTGameMode.Story && mode != LTGameMode.ZeroGravity && mode != LTGameMode.Tutorial || level.Venue == LTVenue.Epilogue)
            {
                return;
            }
            var heat = Boot.Child(levelObject, "Toaster Heat");
            var heatBox = Boot.Add<BoxCollider>(heat);
            heatBox.isTrigger = true;
            heatBox.size = new Vector3(2f, 1f, 2f);
            var effector = Boot.Add<BreadTextureEffector>(heat);
            effector.type = DynamicBreadTexture.Type.Burn;
            effector.bothSides = true;
            effector.burnStrength = 1f;
            effector.burnRate = 0.035f;
            Boot.Set(effector, "_achievementID", "Toaster");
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
