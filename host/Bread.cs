using UnityEngine;

namespace Host
{
    /// <summary>
    /// A level's bread as its scene holds it: the control with its rigid body root, its health, and the playable marker.
    /// </summary>
    public static class Bread
    {
        public static BreadControl Build(GameObject parent)
        {
            var breadObject = Boot.Child(parent, "Bread");
            breadObject.SetActive(false);
            var control = Boot.Add<BreadControl>(breadObject);
            control.BreadTransform = breadObject.transform;
            control.rootRb = Boot.Add<Rigidbody>(Boot.Child(breadObject, "Root"));
            control.health = Boot.Add<BreadHealth>(breadObject);
            Boot.Set(control, "_invincibilityParticleSystemParent", Boot.Child(breadObject, "Invincibility Particles"));
            var playable = Boot.Add<PlayableBread>(breadObject);
            playable.Bread = control;
            breadObject.SetActive(true);
            return control;
        }
    }
}
