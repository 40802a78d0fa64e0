/*
 * Plays the vortex's expand animation by setting the Expand trigger on the assigned Animator.
 */
using UnityEngine;

namespace Scripts.Menu
{
    public class TeleportVortex : MonoBehaviour
    {
        [ExposedMethod("Appear")]
        public string TestAppear = "Appear";

        public Animator Animator;

        public void Appear()
        {
            Animator.SetTrigger("Expand");
        }
    }
}
