/*
 * Each frame, sets a material's glow colour multiplier to a colour that swings back and forth
 * between two colours.
 */
using UnityEngine;

public class GlowColorAnimation : MonoBehaviour
{
    public Color colorA;
    public Color colorB;
    public float speed;

    public Material glowMaterial;

    void Update()
    {
        Color c = Color.Lerp(colorA, colorB, Mathf.PingPong(Time.time * speed, 1.0f));
        glowMaterial.SetColor("_GlowColorMult", c);
    }
}
