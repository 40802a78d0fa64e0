/*
 * Component that declares Update and OnMouseOver handlers whose bodies are empty.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

public class MouseOverDetector : MonoBehaviour
{
    #region Methods
    void Update()
    {
    }

    void OnMouseOver()
    {
    }
    #endregion
}
