/*
 * Chooses, per object, between a mesh collider and a primitive collider from the static
 * useMeshColliders flag, which must be set before Awake runs; AddBoxColliders instead swaps every
 * mesh collider under an instance, inactive ones included, for a box that fits the mesh's local
 * bounds.
 */
using UnityEngine;

public class ConditionalCollider : MonoBehaviour {

    public MeshCollider meshCollider;
    public Collider primitiveCollider;

    public static bool useMeshColliders;

    public ConditionalCollider() {
    }

    void Awake() {
        meshCollider.enabled = useMeshColliders;
        primitiveCollider.enabled = !useMeshColliders;
    }

    public static void AddBoxColliders(GameObject instance) {
        MeshCollider[] meshColliders = instance.GetComponentsInChildren<MeshCollider>(true);

        foreach (MeshCollider mc in meshColliders) {
            Bounds b = mc.sharedMesh.bounds;
            BoxCollider bc = mc.gameObject.AddComponent<BoxCollider>();
            bc.size = b.size;
            bc.center = b.center;

            mc.enabled = false;
            bc.enabled = true;
        }
    }
}
