/*
 * Tints every material on this object's mesh renderer whose name contains "OvenElement", setting
 * its mask fill and main colours once at start.
 */
using UnityEngine;

public class GrillElementsMakeRed : MonoBehaviour 
{

    void Start()
    {
        Renderer renderer = GetComponent<MeshRenderer>();
        if(renderer != null)
        {
            foreach(Material mat in renderer.materials)
            {
                if (mat.name.Contains("OvenElement"))
                {
                    mat.SetColor("_MaskFill", new Color(1f, 1f, 0.4f, 0.5f));
                    mat.SetColor("_Color", new Color(1f, 0.6f, 0f, 1f));
                }
            }
        }
    }
}
