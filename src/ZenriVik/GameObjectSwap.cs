/*
 * Each frame, in edit mode as well, sets every listed object's active state to its IsVisible flag
 * and copies the object's name into the entry's hidden label.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
namespace ZenriVik
{
    [Serializable]
    internal class SwapableObject
    {
        [HideInInspector]
        public string ObjectName;

        public GameObject Obj;
        public bool IsVisible;
    }

    [ExecuteInEditMode]
    public class GameObjectSwap : MonoBehaviour
    {
        [SerializeField]
        private SwapableObject[] _swapableObjects;

        private void Update()
        {
            foreach (var swapableObject in _swapableObjects)
            {
                // Empty entries are skipped and keep their last stored name.
                if (swapableObject.Obj == null)
                    continue;
                swapableObject.ObjectName = swapableObject.Obj.name;
                swapableObject.Obj.SetActive(swapableObject.IsVisible);        
            }   
        }
    }
}
