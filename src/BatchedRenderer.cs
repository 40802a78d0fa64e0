/*
 * Merges the instances of each prefab into one combined object and owns the per-mesh data that
 * BatchedMesh components share. AddInstance groups instances by prefab in a BatchInfo, drops
 * cached data for combined meshes that the group's BatchedMesh components hold, and rebuilds the
 * group's combined object. CacheMesh and the MeshInfo methods hand out one shared record per Mesh,
 * so every BatchedMesh of a combined mesh writes to the same vertex and normal arrays. LateUpdate
 * then lets each BatchedMesh react to its Rigidbody and uploads any arrays marked dirty. A static
 * field holds the instance that Awake sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class BatchedRenderer : MonoBehaviour {
    /// <summary>
    /// One prefab's group of instances and the combined object built from them.
    /// </summary>
    private class BatchInfo {
        public GameObject prefab;
        public List<GameObject> instances;

        public GameObject combined;

        public BatchInfo() {
            instances = new List<GameObject>();
        }

        public void AddInstance(GameObject instance) {
            instances.Add(instance);
        }

        /// <summary>
        /// Only active renderers are gathered, the previous combined object is destroyed before its
        /// replacement is made, and SetupMesh runs on every BatchedMesh under the new object so
        /// each registers the new combined mesh.
        /// </summary>
        public void Rebuild(Transform parent) {
            List<MeshRenderer> meshRnds = new List<MeshRenderer>();

            foreach (GameObject go in instances) {
                MeshRenderer[] mrs = go.GetComponentsInChildren<MeshRenderer>(false);
                meshRnds.AddRange(mrs);
            }

            if (combined != null) {
                GameObject.Destroy(combined);
            }
            combined = MobileMeshUtils.CombineMeshes(meshRnds.ToArray(), true, true, false, false);
            combined.name = "Combined_" + prefab.name;
            combined.transform.parent = parent;

            BatchedMesh[] bms = combined.GetComponentsInChildren<BatchedMesh>();

            foreach (BatchedMesh bm in bms) {
                bm.SetupMesh();
            }

            if (MobileDeviceQuality.enableLowEndShadows) {
                foreach (MeshRenderer mr in meshRnds) {
                    mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }

                MeshRenderer[] rnds = combined.GetComponentsInChildren<MeshRenderer>(false);
                foreach (MeshRenderer rnd in rnds) {
                    rnd.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                }
            }
        }
    }

    static BatchedRenderer batchedRenderer;

    Dictionary<GameObject, BatchInfo> batches = new Dictionary<GameObject, BatchInfo>();
    /// <summary>
    /// Keyed by combined mesh; one record is shared by every BatchedMesh that draws into that mesh.
    /// </summary>
    Dictionary<Mesh, CachedMesh> cachedMeshes = new Dictionary<Mesh, CachedMesh>();
    /// <summary>
    /// Holds entries for combined meshes, with indices only, and for source meshes, with vertices
    /// and normals as well.
    /// </summary>
    Dictionary<Mesh, MeshInfo> meshInfos = new Dictionary<Mesh, MeshInfo>();

    public class CachedMesh {
        public List<BatchedMesh> batchedMeshes;
        public Vector3[] verts;
        public Vector3[] normals;
        public bool dirty;
    }

    public static BatchedRenderer GetInstance() {
        // In play mode only Awake fills the field, so calls made before it return null; in edit
        // mode a scene search fills it.
        if (batchedRenderer == null && !Application.isPlaying) {
            batchedRenderer = GameObject.FindObjectOfType<BatchedRenderer>();
        }
        return batchedRenderer;
    }

    void Awake() {
        batchedRenderer = this;

        ZenriVik.LTGame ltGame = FindObjectOfType<ZenriVik.LTGame>();
        // When no LTGame is found in the scene, the audio services are registered here and quality
        // level 0 is set.
        if (ltGame == null) {
            AudioFileService afs = gameObject.AddComponent<AudioFileService>();
            GameServices.Register<IAudioFileService>(afs);

            IAudioService audioService = new AudioService();
            GameServices.Register<IAudioService>(audioService);

            QualitySettings.SetQualityLevel(0);
        }

    }

    void Start() {

    }

    void Update() {

    }

    public void LateUpdate() {
        foreach (KeyValuePair<Mesh, CachedMesh> cmkvp in cachedMeshes) {
            Mesh targetMesh = cmkvp.Key;
            CachedMesh cachedMesh = cmkvp.Value;
            // Each object's toggle runs first, so changes made during this pass are uploaded in
            // the same frame.
            foreach (BatchedMesh clm in cachedMesh.batchedMeshes) {
                clm.UpdateDynamicMesh();
            }

            if (cachedMesh.dirty) {
                // The arrays are uploaded at most once per combined mesh per frame, however many
                // objects changed it.
                targetMesh.vertices = cachedMesh.verts;
                targetMesh.normals = cachedMesh.normals;
                targetMesh.RecalculateBounds();
                cachedMesh.dirty = false;
            }
        }
    }

    public void AddInstance(GameObject prefab, GameObject instance) {
        if (!batches.ContainsKey(prefab)) {
            batches[prefab] = new BatchInfo();
        }
        BatchInfo batchInfo = batches[prefab];

        batchInfo.prefab = prefab;
        batchInfo.AddInstance(instance);
        // Every instance in the group is processed, not only the new one: their combined meshes
        // lose their cached data and are destroyed before the rebuild.
        foreach (GameObject go in batchInfo.instances) {
            foreach (BatchedMesh oldBm in go.GetComponentsInChildren<BatchedMesh>(true)) {
                if (oldBm.combinedMesh != null) {
                    cachedMeshes.Remove(oldBm.combinedMesh);
                    meshInfos.Remove(oldBm.combinedMesh);
                    Destroy(oldBm.combinedMesh);
                }
            }
        }
        batchInfo.Rebuild(transform);
    }

    public CachedMesh CacheMesh(BatchedMesh batchedMesh) {
        CachedMesh cachedMesh = null;
        // The first caller copies the mesh's vertex and normal arrays and marks the mesh dynamic
        // for frequent updates; later callers share that record.
        if (!cachedMeshes.ContainsKey(batchedMesh.combinedMesh)) {
            cachedMesh = new CachedMesh();
            cachedMesh.verts = batchedMesh.combinedMesh.vertices;
            cachedMesh.normals = batchedMesh.combinedMesh.normals;
            cachedMesh.batchedMeshes = new List<BatchedMesh>();

            cachedMeshes[batchedMesh.combinedMesh] = cachedMesh;
            batchedMesh.combinedMesh.MarkDynamic();
        }
        else {
            cachedMesh = cachedMeshes[batchedMesh.combinedMesh];
        }
        cachedMesh.batchedMeshes.Add(batchedMesh);

        return cachedMesh;
    }

    public CachedMesh GetCachedMesh(Mesh combinedMesh) {
        CachedMesh ret = null;
        if (cachedMeshes.ContainsKey(combinedMesh)) {
            ret = cachedMeshes[combinedMesh];
        }
        return ret;
    }

    public class MeshInfo {
        public Vector3[] vertices;
        public Vector3[] normals;

        public List<int[]> indices;
        public List<int[]> flippedIndices;
    }

    public MeshInfo SetupCombinedMeshInfo(Mesh combinedMesh) {
        if (!meshInfos.ContainsKey(combinedMesh)) {
            meshInfos[combinedMesh] = GetMeshInfo(combinedMesh, false);
        }
        MeshInfo meshInfo = meshInfos[combinedMesh];

        return meshInfo;
    }

    public MeshInfo SetupSrcMeshInfo(Mesh srcMesh, bool isFlipped) {
        if (!meshInfos.ContainsKey(srcMesh)) {
            meshInfos[srcMesh] = GetMeshInfo(srcMesh, true);
        }
        MeshInfo meshInfo = meshInfos[srcMesh];

        // Flipped indices are built lazily, at most once per source mesh, and only when a mirrored
        // instance asks for them; the same info then serves both cases.
        if (isFlipped && meshInfo.flippedIndices == null) {
            meshInfo.flippedIndices = GetSubmeshTris(srcMesh, true);
        }

        return meshInfo;
    }

    static MeshInfo GetMeshInfo(Mesh mesh, bool cacheVerts) {
        MeshInfo meshInfo = new MeshInfo();

        meshInfo.indices = GetSubmeshTris(mesh, false);

        if (cacheVerts) {
            meshInfo.vertices = mesh.vertices;
            meshInfo.normals = mesh.normals;
        }

        return meshInfo;
    }

    /// <summary>
    /// Returns one index array per submesh, in submesh order.
    /// </summary>
    static List<int[]> GetSubmeshTris(Mesh mesh, bool flip) {
        List<int[]> tris = new List<int[]>();

        for (int s = 0; s < mesh.subMeshCount; ++s) {
            int[] meshTris = mesh.GetTriangles(s);

            if (flip) {
                int[] flippedTris = new int[meshTris.Length];

                int triCount = meshTris.Length / 3;
                for (int t = 0; t < triCount; ++t) {
                    int i = t * 3;
                    // Swaps the first and third index of each triangle, e.g. (4, 7, 9) becomes (9,
                    // 7, 4), reversing the winding that a negative scale inverts.
                    flippedTris[i + 2] = meshTris[i];
                    flippedTris[i + 1] = meshTris[i + 1];
                    flippedTris[i + 0] = meshTris[i + 2];
                }

                meshTris = flippedTris;
            }

            tris.Add(meshTris);
        }

        return tris;
    }
}
