/*
 * Base class for control schemes that are switched on and off by enabling or disabling their
 * GameObject.
 */
namespace ZenriVik
{
    using Engine.Input;
    using Engine.Input.Devices;
    using UnityEngine;

    public abstract class InputControlScheme : MonoBehaviour
    {
        /// <summary>
        /// OnActivated runs after the object is enabled, and OnDeactivated runs before it is
        /// disabled, so both hooks see an active object.
        /// </summary>
        public void Activate()
        {
            gameObject.SetActive(true);
            OnActivated();
        }

        public void Deactivate()
        {
            OnDeactivated();
            gameObject.SetActive(false);
        }

        protected virtual void OnActivated () { }
        protected virtual void OnDeactivated () { }
    }
}
