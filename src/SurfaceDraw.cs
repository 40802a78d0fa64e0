/*
 * Paints onto a 512 by 512 texture, assigned as this renderer's main texture, while a
 * PainterObject stays inside its trigger. The updating flag throttles repaints to at most one per
 * updateDelay. Each paint scales the painter's stamp by the scale difference, shifts it by the
 * position difference and multiplies it into the surface pixels.
 */
using UnityEngine;
using System.Collections;

public class SurfaceDraw : MonoBehaviour
{

    Transform t;
    Renderer objRenderer;
    Texture2D textureTest;
    [SerializeField]
    float updateDelay = 0.1f;
    bool updating;

    // Use this for initialization
    void Start()
    {
        t = transform;
        textureTest = new Texture2D(512, 512);
        objRenderer = t.GetComponent<Renderer>();
        objRenderer.material.SetTexture("_MainTex", textureTest);
    }

    void OnTriggerStay(Collider other)
    {
        PainterObject po = other.GetComponent<PainterObject>();
        if (po && !updating)
        {
            StartCoroutine(UpdateTexture(po));
        }

    }

    IEnumerator UpdateTexture(PainterObject po)
    {
        updating = true;
        Transform poT = po.transform;
        Vector3 relPos = t.localPosition - poT.localPosition;
        Vector3 relRot = t.localRotation.eulerAngles - poT.localRotation.eulerAngles;
        Vector3 relSize = t.localScale - poT.localScale;

        TexturePaint(po, relPos, relRot, relSize);
        Debug.Log(relPos);
        yield return new WaitForSeconds(updateDelay);
        updating = false;
    }

    void TexturePaint(PainterObject po, Vector3 moveOff, Vector3 rotOff, Vector3 scaleOff)
    {
        Texture2D stamp = po.stamp;
        float stampRate = po.stampRate;
        Color[] colors = textureTest.GetPixels();
        // Each stamp side shrinks by the clamped scale difference; for example, a 64-pixel stamp
        // with scaleOff.x of 0.25 gets a width of 48.
        Texture2D scaledTexture = ScaleTexture(stamp, (int)(stamp.width * (1 - Mathf.Clamp01(scaleOff.x))), (int)(stamp.height * (1 - Mathf.Clamp01(scaleOff.y))), new Vector2(moveOff.x, moveOff.y));
        Color[] newColors = scaledTexture.GetPixels();
        Destroy(scaledTexture);
        // Pixels are combined index by index and stop at the shorter array, so a stamp smaller
        // than the surface touches only the surface's first pixels.
        for (int t = 0; t < colors.Length && t < newColors.Length; t++)
        {

            // The strength factor is 1 minus the clamped z offset times stampRate; for example, z
            // 0.5 and rate 0.4 give 0.8.
            colors[t] *= newColors[t] * (1 - Mathf.Clamp01(moveOff.z) * stampRate);
        }
        textureTest.SetPixels(colors);
        textureTest.Apply();
    }

    Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight, Vector2 move)
    {
        Texture2D result = new Texture2D(source.width, source.height);
        Vector2 sourceSize = new Vector2(source.width, source.height);
        // targetSize holds the margin left around the scaled image, not its size: 64 minus 48
        // gives 16, which is 8 on each side.
        Vector2 targetSize = new Vector2(sourceSize.x - targetWidth, sourceSize.y - targetHeight);
        Color[] rpixels = result.GetPixels();
        float incX = (1.0f / sourceSize.x) * (sourceSize.x / targetWidth);
        float incY = (1.0f / sourceSize.y) * (sourceSize.y / targetHeight);
        int px = 0;
        var movement = move.x * sourceSize.x + (sourceSize.x + sourceSize.x) * move.y;

        for (int t = 0; t < sourceSize.x * sourceSize.y; t++)
        {
            // Indices shifted by movement that fall in the margins become white; the others take
            // the next bilinear sample of the source, and px counts how many samples have been
            // placed.
            if ((t + movement) % sourceSize.x < targetSize.x / 2 || (t + movement) / Mathf.Floor(sourceSize.x) < targetSize.y / 2 ||
                (t + movement) % sourceSize.x > sourceSize.x - targetSize.x / 2 || (t + movement) / Mathf.Floor(sourceSize.x) > sourceSize.y - targetSize.y / 2)
            {
                rpixels[t] = new Color(1, 1, 1, 1);
            }
            else
            {
                rpixels[t] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * (Mathf.Floor(px / targetWidth)));
                px++;
            }
        }
        result.SetPixels(rpixels);
        result.Apply();
        return result;
    }
}
