/*
 * Scatters copies of a prefab over a triangle defined by three corner objects and keeps them on
 * it. Start walks a grid of barycentric weights (a, b, c) that sum to 1 and spawns one randomly
 * sized and turned instance per point, sometimes with a scaled copy of child attached. Update
 * places each instance at the weighted sum of the current corner positions, with every instance
 * set to the same height below the lowest corner.
 */
using UnityEngine;
using System.Collections.Generic;

public class MobileBlob : MonoBehaviour {
    public GameObject triCorner1, triCorner2, triCorner3;
    public GameObject prefab;

    public GameObject child;

    public float yOffset;

    public float stepSize = 0.25f;

    public float minSize = 1f;
    public float maxSize = 1.2f;

    /// <summary>
    /// Weights a, b and c apply to corners 1, 2 and 3, along with the instance that they position.
    /// </summary>
    class TriCoord {

        public GameObject instance;

        public float a, b, c;

        public TriCoord(GameObject prefab, float a, float b, float c) {
            this.a = a; this.b = b; this.c = c;
            instance = GameObject.Instantiate(prefab) as GameObject;

            instance.name = prefab.name;
        }

    }
    List<TriCoord> triCoords = new List<TriCoord>();

    void Awake() {

    }

    void Start() {
        float delta = 0.001f;
        // With a stepSize of 0.25, each weight takes 0, 0.25, 0.5, 0.75 or 1; the 15 triples that
        // sum to 1, such as (0.5, 0.25, 0.25), each get one instance.
        for (float a = 0f; a <= 1f; a += stepSize) {
            for (float b = 0f; b <= 1f; b += stepSize) {
                for (float c = 0f; c <= 1f; c += stepSize) {

                    if (Mathf.Approximately(a + b + c, 1f)) {

                        // slight jitter at edges may allow for duplicate overlapping models
                        float ta = a + Random.Range(-delta, delta);
                        float tb = b + Random.Range(-delta, delta);
                        float tc = c + Random.Range(-delta, delta);

                        // spawn it
                        TriCoord tcInst = new TriCoord(prefab, ta, tb, tc);
                        triCoords.Add(tcInst);

                        Vector3 euler = new Vector3();

                        // The integer overload of Random.Range excludes its upper bound, giving 0
                        // to 9, so half the points get a child.
                        if (child != null && Random.Range(0, 10) < 5) {
                            float scale = 0.5f;

                            float offset = 0.1f;
                            GameObject instance = GameObject.Instantiate(child) as GameObject;

                            euler.x = Random.Range(0f, 90f);
                            euler.y = Random.Range(-60f, 60f);

                            instance.transform.localPosition = new Vector3(Random.Range(-offset, offset), 0f, Random.Range(-offset, offset));
                            instance.transform.localRotation = Quaternion.Euler(euler);
                            instance.transform.localScale = new Vector3(scale, scale, scale);

                            instance.transform.parent = tcInst.instance.transform;
                        }


                        float size = Random.Range(minSize, maxSize);
                        tcInst.instance.transform.localScale = new Vector3(size, size, size);

                        // The child block may already have set x and y, so both are overwritten
                        // here; z stays 0.
                        euler.x = 270f;
                        euler.y = Random.Range(-30f, 30f);
                        tcInst.instance.transform.localRotation = Quaternion.Euler(euler);

                        tcInst.instance.transform.parent = transform;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {
        Vector3 pos = triCorner1.transform.position;
        float ymin = pos.y;
        ymin = Mathf.Min(triCorner2.transform.position.y, ymin);
        ymin = Mathf.Min(triCorner3.transform.position.y, ymin);

        foreach (TriCoord tc in triCoords) {
            Vector3 newPos = tc.a * triCorner1.transform.position + tc.b * triCorner2.transform.position + tc.c * triCorner3.transform.position;
            // With corner heights 2, 1 and 3 and a yOffset of 0.5, every instance sits at y = 0.5;
            // because of the jitter, the weights may differ from a sum of 1 by up to 0.003.
            newPos.y = ymin - yOffset;

            tc.instance.transform.position = newPos;
        }
    }
}
