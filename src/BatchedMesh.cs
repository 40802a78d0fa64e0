/*
 * Keeps one object's triangles inside a shared combined mesh in step with its own physics state.
 * While the object's Rigidbody sleeps, its own renderer is off and its vertices in the combined
 * mesh are written at its current world pose. Once the body wakes, its renderer is switched back
 * on and those combined vertices are collapsed to the origin, which hides the copy. Every
 * BatchedMesh of one combined mesh edits the same CachedMesh arrays and only raises its dirty
 * flag; BatchedRenderer.LateUpdate calls UpdateDynamicMesh and uploads the arrays. Awake resolves
 * the Rigidbody, then Start fetches components and calls SetupMesh, which registers the cache and
 * builds the index tables.
 */
using UnityEngine;

public class BatchedMesh : MonoBehaviour {

    [HideInInspector]
    public Mesh combinedMesh;

    public MeshFilter combinedMeshFilter;

    [System.Serializable]
    public class SubmeshInfo {
        public int submesh;
        public int count;
        public int offset;
    }

    public SubmeshInfo[] submeshes;

    public Rigidbody rb;
    /// <summary>
    /// True while the object is drawn by its own renderer rather than by the combined mesh; only
    /// EnableDynamicMesh changes it.
    /// </summary>
    bool rbActive;
    MeshRenderer rnd;
    MeshFilter meshFilter;

    public static bool debugRigidBodies;

    BatchedRenderer.CachedMesh cachedMesh;

    public bool forceSleep;

    BatchedRenderer.MeshInfo srcMeshInfo;
    BatchedRenderer.MeshInfo combinedMeshInfo;

    /// <summary>
    /// Layer index shared by all instances; -1 means not yet found, and if no layer named "Dynamic"
    /// exists it stays -1 and is looked up again on the next Awake.
    /// </summary>
    static int dynamicLayer = -1;

    public void Awake() {
        if (dynamicLayer < 0) {
            dynamicLayer = LayerMask.NameToLayer("Dynamic");
        }

        if (rb == null) {
            rb = GetTargetRB();
        }
        if (forceSleep && rb != null) {
            rb.Sleep();
        }

    }

    public void Start() {
        rnd = GetComponent<MeshRenderer>();
        meshFilter = GetComponent<MeshFilter>();

        if (MobileDeviceQuality.enableLowEndShadows && rnd != null) {
            rnd.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        Mesh targetMesh = meshFilter.sharedMesh;

        if (!targetMesh.isReadable) {
            Debug.LogWarning("Mesh is not readable: " + targetMesh.name, meshFilter);
            // Dropping the Rigidbody means UpdateDynamicMesh never toggles this object, and
            // SetupMeshInfos builds no source info for an unreadable mesh, so SyncStaticVerts
            // would have no vertices to copy.
            rb = null;
        }

        SetupMesh();
    }

    public void SetupMesh() {
        if (combinedMesh != null && rnd != null) {
            // Hides the object's own renderer so that only its copy inside the combined mesh is
            // drawn.
            rnd.enabled = false;
        }

        BatchedRenderer batchedRenderer = BatchedRenderer.GetInstance();
        if (batchedRenderer != null && combinedMesh != null) {
            cachedMesh = batchedRenderer.CacheMesh(this);
        }

        SetupMeshInfos();
    }

    /// <summary>
    /// Returns the nearest Rigidbody on this object or its ancestors; a missing one is reported
    /// only for objects on the Dynamic layer.
    /// </summary>
    public Rigidbody GetTargetRB() {
        Rigidbody material = GetComponent<Rigidbody>();
        Transform parent = transform.parent;
        while (parent != null && material == null) {
            material = parent.gameObject.GetComponent<Rigidbody>();
            parent = parent.parent;
        }

        if (gameObject.layer == dynamicLayer) {
            if (material == null) {
                Debug.LogWarning("Could not find Rigidbody in BatchedSubmesh: " + name, gameObject);
            }
        }
        return material;
    }

    public void UpdateDynamicMesh() {
        if (rb != null && combinedMesh != null) {
            bool isSleeping = rb.IsSleeping();

            // The two checks form a toggle: after enabling, rbActive is true and isSleeping is
            // false, so the second check cannot undo it in the same call.
            if (!rbActive) {
                if (!isSleeping) {
                    EnableDynamicMesh(true);
                }
            }

            if (rbActive) {
                if (isSleeping) {
                    EnableDynamicMesh(false);
                }
            }
        }
    }

    public void EnableDynamicMesh(bool enable) {
        if (enable) {
            rnd.enabled = true;
            ZeroStaticVerts();
            rbActive = true;
        }
        else {
            rnd.enabled = false;
            SyncStaticVerts();
            rbActive = false;
        }
    }

    public void ZeroStaticVerts() {
        if (combinedMesh == null) {
            return;
        }

        Vector3[] meshVerts = cachedMesh.verts;

        int submeshCount = submeshes.Length;
        for (int s = 0; s < submeshCount; ++s) {
            SubmeshInfo si = submeshes[s];

            int[] combinedTris = combinedMeshInfo.indices[si.submesh];

            // With offset 6 and count 2, indices 6 to 11 of the combined array are read and those
            // six vertices are set to zero.
            for (int t = 0; t < si.count * 3; ++t) {
                int combinedVertIndex = combinedTris[si.offset + t];
                meshVerts[combinedVertIndex] = Vector3.zero;
            }
        }

        cachedMesh.dirty = true;
    }

    public void SyncStaticVerts() {
        if (cachedMesh == null || srcMeshInfo == null) {
            return;
        }

        Mesh targetMesh = meshFilter.sharedMesh;

        Vector3[] srcVertices = srcMeshInfo.vertices;
        Vector3[] srcNormals = srcMeshInfo.normals;
        Vector3[] meshVerts = cachedMesh.verts;
        Vector3[] meshNormals = cachedMesh.normals;

        Vector3 scale = transform.lossyScale;
        // A negative product means the scale mirrors the object, e.g. (1, -1, 1) gives -1, so the
        // reversed-winding triangles are used.
        bool isFlipped = scale.x * scale.y * scale.z < 0.0f;
        // The inverse transpose keeps normals perpendicular to surfaces under non-uniform scale;
        // multiplying by a Vector3 converts it to a Vector4 with w = 0, so translation is ignored.
        Matrix4x4 normalsMat = transform.localToWorldMatrix.inverse.transpose;

        // Index s walks the source submeshes in step with the submeshes array, so submeshes[s]
        // must describe source submesh s.
        for (int s = 0; s < targetMesh.subMeshCount; ++s) {
            SubmeshInfo si = submeshes[s];

            int[] combinedTris = combinedMeshInfo.indices[si.submesh];
            int[] srcTris = isFlipped ? srcMeshInfo.flippedIndices[s] : srcMeshInfo.indices[s];

            // srcTris[t] is paired with combinedTris[offset + t] by position, so both arrays must
            // list this object's triangles in the same order.
            for (int t = 0; t < si.count * 3; ++t) {
                int combinedVertIndex = combinedTris[si.offset + t];
                int srcVertIndex = srcTris[t];
                meshVerts[combinedVertIndex] = transform.TransformPoint(srcVertices[srcVertIndex]);
                meshNormals[combinedVertIndex] = normalsMat * srcNormals[srcVertIndex];
            }
        }

        cachedMesh.dirty = true;
    }

    public void SetupMeshInfos() {

        BatchedRenderer batchedRenderer = BatchedRenderer.GetInstance();

        if (batchedRenderer != null) {
            if (combinedMesh != null && combinedMesh.isReadable) {
                combinedMeshInfo = batchedRenderer.SetupCombinedMeshInfo(combinedMesh);
            }

            if (meshFilter != null && meshFilter.sharedMesh != null && meshFilter.sharedMesh.isReadable) {
                Vector3 scale = transform.lossyScale;
                bool isFlipped = scale.x * scale.y * scale.z < 0.0f;
                srcMeshInfo = batchedRenderer.SetupSrcMeshInfo(meshFilter.sharedMesh, isFlipped);
            }
        }
    }

    private void OnDrawGizmos() {
        if (debugRigidBodies && rb != null && rnd != null) {
            Gizmos.color = Color.white;
            if (rb.IsSleeping()) {
                Gizmos.color = Color.red;
            }
            else {
                Gizmos.color = Color.green;
            }

            Bounds b = rnd.bounds;
            Gizmos.DrawWireCube(b.center, rnd.bounds.size);
        }
    }

    private void OnDestroy() {
        if (cachedMesh != null) {
            // Zeroing the vertices removes the destroyed object's geometry from the shared
            // combined mesh.
            ZeroStaticVerts();
        }
    }
}
