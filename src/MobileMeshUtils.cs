/*
 * Merges many MeshRenderer/MeshFilter pairs into fewer combined meshes, each placed as a child of
 * a new "Combined" root object. The public entry points collect renderers and bucket them, by
 * lightmap index and by whether their mesh or parent name is on a no-shadow list, or by identical
 * material arrays. Shadow casters are further split by whether their meshes carry vertex colors.
 * Each bucket is cut into chunks that stay within 65535 vertices, and CombineMeshRenderers bakes
 * each chunk into one world-space mesh through repeated MergeMeshInto calls that share the
 * accumulating vertex, channel and per-material index lists. Afterwards the sources can get
 * BatchedMesh records of where their submeshes landed, readable mesh clones, or have their filter
 * and renderer destroyed. The remaining helpers pick renderers by static flag, LOD naming,
 * blacklisted components and bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MobileMeshUtils
{
    /// <summary>
    /// Types checked by ContainsBlacklistedComponent; a renderer whose own GameObject has any of
    /// them is dropped by GetRenderers.
    /// </summary>
    public static System.Type[] blacklist = new[] { typeof(OccludableObject), typeof(ChangeShaderProperties), typeof(OverKnobs), typeof(NoticeboardImageLoader) };

    /// <summary>
    /// Gathers the MeshRenderers on gameObj and its children, then passes lightBake false, so
    /// renderers on the no-shadow name list end up with shadow casting off.
    /// </summary>
    public static GameObject CombineMeshes(GameObject gameObj, bool mergeSubMeshes, bool attachSubmeshInfo, bool stripSrc)
    {
        MeshRenderer[] rnds = gameObj.GetComponentsInChildren<MeshRenderer>();
        return CombineMeshes(rnds, mergeSubMeshes, attachSubmeshInfo, stripSrc, false);
    }

    /// <summary>
    /// Groups renderers whose material arrays hold the same materials in the same order. A group of
    /// two or more is combined under one root with lightmap index -1 and shadows on. A single
    /// renderer stays in place and only gets a BatchedMesh component.
    /// </summary>
    public static GameObject CombineDynamicMeshes(MeshRenderer[] rnds, bool mergeSubMeshes, bool attachSubmeshInfo, bool stripSrc)
    {
        // With MaterialsComparer the keys compare element by element, so separate array instances
        // holding the same materials land in the same bucket instead of each getting its own.
        var mapping = new Dictionary<Material[], List<MeshRenderer>>( new MaterialsComparer() );
        
        foreach (MeshRenderer rnd in rnds)
        {
            var mf = rnd.gameObject.GetComponent<MeshFilter>();
            
            // Renderers without a mesh are left out entirely, so every list in the map holds at
            // least one renderer and list[0] below is always valid.
            if (mf != null && mf.sharedMesh != null)
            {
                if (!mapping.ContainsKey(rnd.sharedMaterials))
                {
                    mapping[rnd.sharedMaterials] = new List<MeshRenderer>();
                }
                
                var lst = mapping[rnd.sharedMaterials];
                lst.Add(rnd);
            }
        }
        
        bool lightBake = true;
        
        var result = new GameObject("Combined");
        
        foreach (var key in mapping.Keys)
        {
            var list = mapping[key];
            
            if (list.Count > 1)
            {
                // Lightmap index -1 makes CombineMeshRenderers skip uv2 normalization and write
                // uv2 only when attachSubmeshInfo is set.
                CombineMeshes(result, list.ToArray(), -1, mergeSubMeshes, attachSubmeshInfo, stripSrc, lightBake);
            } else
            {
                MeshRenderer rnd = list[0];
                rnd.gameObject.AddComponent<BatchedMesh>();
            }
        }
        
        return result;
    }
    

    /// <summary>
    /// Per-lightmap bucket that keeps renderers that should cast shadows apart from those on the
    /// no-shadow name list.
    /// </summary>
    private class RendererList
    {
        public List<MeshRenderer> shadowCasters;
        public List<MeshRenderer> noShadowCasters;
        public RendererList()
        {
            shadowCasters   = new List<MeshRenderer>();
            noShadowCasters = new List<MeshRenderer>();
        }
    }

    /// <summary>
    /// Supplies a fixed list of names; a renderer matches when its mesh name or its direct parent's
    /// name equals an entry exactly.
    /// </summary>
    public static GameObject CombineMeshes(MeshRenderer[] meshRenderers, bool mergeSubMeshes, bool attachSubmeshInfo, bool stripSrc, bool lightBake)
    {
        List<string> noShadowCastNames = new List<string>();
        noShadowCastNames.Add("Kitchen_Cornice");
        noShadowCastNames.Add("Lounge_Cornice");
        noShadowCastNames.Add("Bedroom_Cornice");
        noShadowCastNames.Add("Artex_Light_Fitting");
        noShadowCastNames.Add("LightFitting");
        noShadowCastNames.Add("Garage_Walls_68772");    
        noShadowCastNames.Add("Garage_Ceiling_45486");  
        noShadowCastNames.Add("Garage_Floor_83454");    

        return CombineMeshes(meshRenderers, mergeSubMeshes, attachSubmeshInfo, stripSrc, noShadowCastNames, lightBake);
    }

    /// <summary>
    /// Buckets renderers by lightmapIndex, then by shadow casting, and feeds each bucket into the
    /// same result root. A renderer without a filter or mesh still enters the shadow-caster list,
    /// but the chunking step skips it later. Shadow casters always get shadows on. The no-shadow
    /// group casts shadows only when lightBake is true.
    /// </summary>
    public static GameObject CombineMeshes(MeshRenderer[] meshRenderers, bool mergeSubMeshes, bool attachSubmeshInfo, bool stripSrc, List<string> noShadowCastNames, bool lightBake)
    {
        GameObject result = new GameObject("Combined");

        Dictionary<int, RendererList> rendererMap = new Dictionary<int, RendererList>();

        if (meshRenderers != null && meshRenderers.Length > 0)
        {
            foreach (MeshRenderer rnd in meshRenderers)
            {
                bool shadowCaster = true;
                
                MeshFilter meshFilter = rnd.gameObject.GetComponent<MeshFilter>();
                if (meshFilter != null && meshFilter.sharedMesh != null)
                {
                    // Operator precedence makes this mesh-name match OR (parent exists AND
                    // parent-name match), so a parentless object is tested only on its mesh name.
                    var lst = noShadowCastNames.Where(x => meshFilter.sharedMesh.name.CompareTo(x) == 0  || meshFilter.transform.parent != null && meshFilter.transform.parent.name.CompareTo(x) == 0);
                    shadowCaster = lst.ToList().Count==0;
                }

                // The lightmap index is the key, so renderers sharing an atlas are merged together
                // and the combined renderer can point at that single atlas.
                if (!rendererMap.ContainsKey(rnd.lightmapIndex))
                {
                    rendererMap[rnd.lightmapIndex] = new RendererList();
                }

                if (shadowCaster)
                {
                    rendererMap[rnd.lightmapIndex].shadowCasters.Add(rnd);
                }
                else
                {
                    rendererMap[rnd.lightmapIndex].noShadowCasters.Add(rnd);
                }
            }
        }
        
            // Separating renderers with shadows
            bool partitionMeshes = true;
            
            foreach (var lmIndex in rendererMap.Keys)
            {
                List<MeshRenderer> rnds = rendererMap[lmIndex].shadowCasters;
                if (partitionMeshes)
                {
                    // Shadow casters go through the vertex-color split first. An empty list
                    // produces nothing there.
                    PartitionAndCombine(result, rnds.ToArray(), lmIndex, mergeSubMeshes, attachSubmeshInfo, stripSrc, true);
                }
                else
                {
                    CombineMeshes(result, rnds.ToArray(), lmIndex, mergeSubMeshes, attachSubmeshInfo, stripSrc, true); 
                }
            
                rnds = rendererMap[lmIndex].noShadowCasters;
                if (rnds.Count > 0)
                {
                    bool castShadows = lightBake;
                    CombineMeshes(result, rnds.ToArray(), lmIndex, mergeSubMeshes, attachSubmeshInfo, stripSrc, castShadows);
                }
            }
        return result;
    }


    /// <summary>
    /// Splits renderers into those whose mesh has vertex colors and those without, and combines
    /// each group separately. This way a combined mesh gets a color channel only when its sources
    /// provide one, and colorless meshes are not padded with white. Null renderers are skipped
    /// here.
    /// </summary>
    public static void PartitionAndCombine(GameObject result, MeshRenderer[] rnds, int lmIndex, bool mergeSubMeshes, bool attachSubmeshInfo, bool stripSrc, bool castShadows)
    {
        List<MeshRenderer> hasMeshColors = new List<MeshRenderer>();
        List<MeshRenderer> doesntHaveMeshColors = new List<MeshRenderer>();

        foreach (MeshRenderer rnd in rnds)
        {
            if (rnd != null)
            {
                var mf = rnd.GetComponent<MeshFilter>();
                var hasMeshColor = mf != null && mf.sharedMesh != null && mf.sharedMesh.colors != null && mf.sharedMesh.colors.Length > 0;
                if (hasMeshColor)
                {
                    hasMeshColors.Add(rnd);
                }
                else
                {
                    doesntHaveMeshColors.Add(rnd);
                }
            }
        }

        if (hasMeshColors.Count > 0)
        {
            CombineMeshes(result, hasMeshColors.ToArray(), lmIndex, mergeSubMeshes, attachSubmeshInfo, stripSrc, castShadows);
        }

        if (doesntHaveMeshColors.Count > 0)
        {
            CombineMeshes(result, doesntHaveMeshColors.ToArray(), lmIndex, mergeSubMeshes, attachSubmeshInfo, stripSrc, castShadows);
        }
    }


    /// <summary>
    /// Greedily packs renderers in input order into chunks of at most 65535 vertices. For example,
    /// counts 40000, 30000 and 20000 give chunk [40000], then [30000, 20000], because 40000+30000
    /// exceeds the limit. A single mesh over the limit still forms its own chunk, since a flush
    /// needs a non-empty aggregate. Post-processing runs after every chunk is built, because
    /// stripping destroys the filters the combine reads from.
    /// </summary>
    public static void CombineMeshes(GameObject result, MeshRenderer[] meshRenderers, int lmIndex, bool mergeSubMeshes, bool attachSubmeshInfo, bool stripSrc, bool castShadows)
    {
        int numVerts = 0;
        int numMeshes = 0;
        List<MeshRenderer> agg = new List<MeshRenderer>();

        if (meshRenderers != null && meshRenderers.Length > 0)
        {
            foreach (MeshRenderer rnd in meshRenderers)
            {
                MeshFilter meshFilter = rnd.gameObject.GetComponent<MeshFilter>();
                if (meshFilter != null && meshFilter.sharedMesh != null)
                {
                    int verts = numVerts + meshFilter.sharedMesh.vertexCount;
                    // Checking agg.Count stops an empty chunk from being emitted when the very
                    // first mesh is already over the limit.
                    if (verts > 65535 && agg.Count > 0)
                    {   // Max 16bit mesh size
                        // Each full chunk becomes its own Combined_Mesh child of result. Counters
                        // reset so the current renderer starts the next chunk.
                        GameObject partition = CombineMeshRenderers(agg.ToArray(), lmIndex, mergeSubMeshes, attachSubmeshInfo, castShadows);
                        partition.transform.parent = result.transform;
                        numVerts = 0;
                        numMeshes = 0;
                        agg.Clear();
                    }

                    numVerts += meshFilter.sharedMesh.vertexCount;
                    numMeshes ++;
                    agg.Add(rnd);
                }
            }

            // Flushes the final partial chunk, which the loop itself never emits.
            if (agg.Count > 0)
            {
                GameObject remains = CombineMeshRenderers(agg.ToArray(), lmIndex, mergeSubMeshes, attachSubmeshInfo, castShadows);
                remains.transform.parent = result.transform;
            }
        }

        // Because once we have combined the meshses we don't really need the original true meshes any more, we can strip/hide them, however, if we
        // wish to retain submesh info then we need to add backup copies so the iPad device can still decompile them at runtime.
        if (attachSubmeshInfo)
        {
            // Runs over every input renderer, including those that ended up in no chunk.
            EnsureReadableMeshes(meshRenderers);
        }
        if (stripSrc)
        {
            StripSrc(meshRenderers);
        }
    }

    /// <summary>
    /// Builds one GameObject whose mesh concatenates all sources in world space, with one submesh
    /// per material key. With an empty input it returns a bare Combined_Mesh object with no filter
    /// or renderer. The lmIndex and attachSubmeshInfo flags decide whether and how uv2 is written.
    /// mergeSubMeshes decides whether sources sharing a material share a submesh.
    /// </summary>
    private static GameObject CombineMeshRenderers(MeshRenderer[] meshRenderers, int lmIndex, bool mergeSubMeshes, bool attachSubmeshInfo, bool castShadows)
    {
        Mesh mesh = new Mesh();
        MeshFilter meshFilter = null;
        GameObject combinedObj = new GameObject("Combined_Mesh");
        if (meshRenderers != null && meshRenderers.Length > 0)
        {
            meshFilter = combinedObj.AddComponent<MeshFilter>();
            meshFilter.sharedMesh = mesh;
        }

        // Combine by material index into per-material index buffer
        List<Vector3> vertices = new List<Vector3>();
        List<Color> colors = new List<Color>();
        List<Vector3> normals = new List<Vector3>();
        List<Vector2> uv1s = new List<Vector2>();
        List<Vector2> uv2s = new List<Vector2>();
        // subMeshes maps each material key to its triangle indices. matMap maps per-source
        // material clones back to their originals and is filled only when submeshes are not
        // merged.
        Dictionary<Material, List<int>> subMeshes = new Dictionary<Material, List<int>>();
        Dictionary<Material, Material> matMap = new Dictionary<Material, Material>();

        if (meshRenderers != null && meshRenderers.Length > 0)
        {
            foreach (MeshRenderer rnd in meshRenderers)
            {
                MeshFilter meshFilter2 = rnd.gameObject.GetComponent<MeshFilter>();
                if (meshFilter2 != null && meshFilter2.sharedMesh != null)
                {
                    BatchedMesh batchedMeshAttachment = null;
                    if (attachSubmeshInfo)
                    {
                        batchedMeshAttachment = rnd.gameObject.GetComponent<BatchedMesh>();
                        if (batchedMeshAttachment == null)
                        {
                            batchedMeshAttachment = rnd.gameObject.AddComponent<BatchedMesh>();
                        }

                        batchedMeshAttachment.combinedMesh = mesh;
                        batchedMeshAttachment.combinedMeshFilter = meshFilter;
                    }

                    // Always null here, so MergeMeshInto uses each source mesh's own colors.
                    Color[] vertColorOverride = null;

                    MergeMeshInto(meshFilter2.sharedMesh, rnd.sharedMaterials, rnd.lightmapScaleOffset, meshFilter2.transform, vertices, colors, normals, uv1s, uv2s, subMeshes, matMap, mergeSubMeshes, batchedMeshAttachment, vertColorOverride);
                }
            }
        }

        // Populate mesh with the aggregations
        mesh.vertices = vertices.ToArray();
        // A channel is written if any source supplied it. MergeMeshInto pads gaps before each
        // append, and PadTo fills the tail. For example, a 100-vertex colored mesh followed by a
        // 50-vertex colorless one leaves 100 colors for 150 vertices, so 50 white entries are
        // added.
        if (colors.Count > 0)
        {
            PadTo(colors, vertices.Count, Color.white);
            mesh.colors = colors.ToArray();
        }
        if (normals.Count > 0)
        {
            PadTo(normals, vertices.Count, Vector3.zero);
            mesh.normals = normals.ToArray();
        }
        if (uv1s.Count > 0)
        {
            PadTo(uv1s, vertices.Count, Vector2.zero);
            mesh.uv = uv1s.ToArray();
        }
        if (uv2s.Count > 0)
        {
            PadTo(uv2s, vertices.Count, Vector2.zero);
            // Without a lightmap and without submesh info, the collected uv2 is discarded.
            if (attachSubmeshInfo || lmIndex >= 0)
            {
                if (lmIndex >= 0)
                {
                    // The per-source atlas scale and offset were already baked into uv2s, so the
                    // coordinates are rescaled into the unit square. The renderer below then uses
                    // an identity scale-offset.
                    mesh.uv2 = NormalizeUVs(uv2s.ToArray());
                } else
                {
                    mesh.uv2 = uv2s.ToArray();
                }
            }
        }

        // Assign triangles for each material submesh
        Dictionary<Material, int> matIndex = new Dictionary<Material, int>();
        // One submesh per distinct material key. Slot numbers follow the key enumeration, the same
        // one MergeMeshInto used with IndexOf for SubmeshInfo.submesh.
        mesh.subMeshCount = subMeshes.Keys.Count;
        Material[] combinedMats = new Material[subMeshes.Keys.Count];

        int s = 0;
        foreach (Material mat in subMeshes.Keys)
        {
            // When not merging, keys are per-source clones and the slot gets the original
            // material, so one original can fill several slots. When merging, each distinct
            // material appears once.
            if (!mergeSubMeshes)
            {
                combinedMats[s] = matMap[mat];
            } else
            {
                combinedMats[s] = mat;
            }
            // If an original fills several slots, later slots overwrite earlier ones here. The map
            // is only consumed when merging, where each material has exactly one slot.
            matIndex[combinedMats[s]] = s;
            mesh.SetTriangles(subMeshes[mat].ToArray(), s++);
        }

        if (meshRenderers != null && meshRenderers.Length > 0)
        {
            MeshRenderer combinedRenderer = combinedObj.AddComponent<MeshRenderer>();

            combinedRenderer.shadowCastingMode = castShadows == false ? UnityEngine.Rendering.ShadowCastingMode.Off : UnityEngine.Rendering.ShadowCastingMode.On;
            combinedRenderer.sharedMaterials = combinedMats;
            combinedRenderer.lightmapIndex = lmIndex;
            // Identity scale-offset, because each source's lightmap placement now lives in uv2
            // itself.
            combinedRenderer.lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
            // For example, 3 material slots from 12 source renderers gives "Combined3_Src12".
            mesh.name = "Combined" + combinedMats.Length + "_Src" + meshRenderers.Length;       // For reference convenience fill in the mesh name
            combinedObj.name = mesh.name;
        }

        if (meshRenderers != null && meshRenderers.Length > 0)
        {
            // BatchedMesh submesh numbers are rewritten from matIndex only when materials were
            // merged into shared submeshes.
            if (attachSubmeshInfo && mergeSubMeshes)
            {
                SetupSubmeshIndices(meshRenderers, matIndex);
            }
        }
        return combinedObj;
    }

    // Because the lightmaps UVs surface area depends on the largest surface area in the mesh, many meshes have large areas of space unused wasting
    // valuble resource in the lightmap atlas, this function finds the largest dimension and normalizes the remaining UVs to utilize this space
    private static Vector2[] NormalizeUVs(Vector2[] uvs)
    {
        // Example: UVs spanning x 0.2 to 0.6 and y 0.3 to 0.5 give min (0.2, 0.3) and longest side
        // 0.4, so (0.6, 0.5) maps to (1.0, 0.5). Aspect ratio is kept and only the longer axis
        // fills 0 to 1.
        Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 max = new Vector2(float.MinValue, float.MinValue);
        foreach (Vector2 uv in uvs)
        {
            min = Vector2.Min(min, uv);
            max = Vector2.Max(max, uv);
        }
        Vector2 diff = max - min;
        // Mathf.Epsilon keeps the divisor above zero when every UV is the same point, and all
        // outputs then become (0, 0). An empty input yields an empty array.
        float longestDiff = Mathf.Max(diff.x, diff.y, Mathf.Epsilon);
        Vector2[] norms = new Vector2[uvs.Length];
        int idx = 0;
        foreach (Vector2 uv in uvs)
        {
            float x = (uv.x - min.x) / longestDiff;
            float y = (uv.y - min.y) / longestDiff;
            norms[idx++] = new Vector2(x, y);
        }
        return norms;
    }

    /// <summary>
    /// Appends value until list reaches count. It never shortens a list that is already long
    /// enough.
    /// </summary>
    private static void PadTo<T>(List<T> list, int count, T value)
    {
        while (list.Count < count)
        {
            list.Add(value);
        }
    }

    // if mergeSubmeshes == false then emesh will be broken up into equal submeshes
    private static void MergeMeshInto(Mesh meshToMerge, Material[] materials, Vector4 lightmapScaleOffset, Transform xform, List<Vector3> vertices, List<Color> colors, List<Vector3> normals, List<Vector2> uv1s, List<Vector2> uv2s, Dictionary<Material, List<int>> subMeshes, Dictionary<Material, Material> matMap, bool mergeSubMeshes, BatchedMesh batchedMesh, Color[] vertColorOverride)
    {
        // Appends one source mesh into the shared accumulation lists. offset is the vertex count
        // before this mesh. It pads sparse channels up to where this mesh starts and shifts every
        // triangle index so it points at the appended vertices. Submesh m pairs with material slot
        // m. Slots that are null or beyond the mesh's submesh count are ignored.
        if (meshToMerge == null)
        {
            return;
        }

        Matrix4x4 localToWorld = xform.localToWorldMatrix;
        int offset = vertices.Count;

        Vector3[] vertices2 = meshToMerge.vertices;
        for (var i = 0; i < vertices2.Length; i++)
        {
            // MultiplyPoint3x4 applies position, rotation and scale, putting the combined mesh in
            // world space. That is why the combined object itself keeps an identity transform.
            vertices2[i] = localToWorld.MultiplyPoint3x4(vertices2[i]);
        }

        vertices.AddRange(vertices2);

        Color[] meshColors = meshToMerge.colors;
        if (vertColorOverride != null)
        {
            meshColors = vertColorOverride;
        }
        if (meshColors != null && meshColors.Length > 0)
        {
            // Earlier sources without colors get white, so this mesh's colors line up with its own
            // vertices.
            PadTo(colors, offset, Color.white);
            colors.AddRange(meshColors);
        }

        // We need to apply reversal of triangles for meshes flattened along an axis otherwise light on the flipped geo will cull instead of render.
        Vector3 worldScale = xform.lossyScale;
        // A negative product of the world scale means an odd number of mirrored axes. For example,
        // scale (-1, 1, 1) gives -1 and the winding must be reversed.
        bool flipXformTriangles = worldScale.x * worldScale.y * worldScale.z < 0.0f;
        if (flipXformTriangles)
        {
            Debug.LogWarning("Flipped Mesh: " + meshToMerge.name, xform);
        }

        // BEWARE: Transforms normals to world space as they are not transformed during mesh combine step, probably not very efficient!
        Matrix4x4 normalXform = xform.localToWorldMatrix.inverse.transpose;
        Vector3[] normals2 = meshToMerge.normals;
        if (normals2 != null && normals2.Length > 0)
        {
            for (var i = 0; i < normals2.Length; i++)
            {
                // The inverse-transpose keeps normals perpendicular under non-uniform scale. The
                // multiply goes through Vector4 with w of zero, so translation has no effect.
                normals2[i] = normalXform * normals2[i];
            }
            PadTo(normals, offset, Vector3.zero);
            normals.AddRange(normals2);
        }

        Vector2[] uvs = meshToMerge.uv;
        if (uvs != null && uvs.Length > 0)
        {
            PadTo(uv1s, offset, Vector2.zero);
            uv1s.AddRange(uvs);
        }

        // Meshes without a second UV set fall back to their first UVs for lightmap coordinates.
        uvs = meshToMerge.uv2;
        if (uvs == null || uvs.Length == 0)
        {
            uvs = meshToMerge.uv;
        }

        if (uvs != null && uvs.Length > 0)
        {
            PadTo(uv2s, offset, Vector2.zero);
            foreach (Vector2 uv in uvs)
            {
                // Bakes the renderer's atlas placement into the UV. For example, scale-offset
                // (0.5, 0.5, 0.25, 0) maps (1, 1) to (0.75, 0.5).
                float x = uv.x * lightmapScaleOffset.x + lightmapScaleOffset.z;
                float y = uv.y * lightmapScaleOffset.y + lightmapScaleOffset.w;
                Vector2 scaleOffset = new Vector2(x, y);
                uv2s.Add(scaleOffset);
            }
        }

        if (batchedMesh != null)
        {   // Assign array large enough to hole per submesh entry
            // Sized by submesh count and indexed by material slot. Entries for skipped slots keep
            // their default values.
            batchedMesh.submeshes = new BatchedMesh.SubmeshInfo[meshToMerge.subMeshCount];
        }

        // Collect the submeshes
        for (var m = 0; m < materials.Length; m++)
        {
            Material mat = materials[m];
            // instantiate & add material
            if (mat == null)
            {
                continue;
            }

            // Remap submesh to material index in case materials[] re-orders them
            if (m < meshToMerge.subMeshCount)
            {
                int[] tris = meshToMerge.GetTriangles(m);

                // Reverse triangle winding for rotated meshes
                if (flipXformTriangles)
                {
                    int[] triangles = new int[tris.Length];
                    int numFaces = tris.Length / 3;

                    for (var i = 0; i < numFaces; i++)
                    {
                        int ti = i * 3;
                        // Swapping the first and last index reverses winding. For example, (0, 1,
                        // 2) becomes (2, 1, 0).
                        triangles[ti + 2] = tris[ti];
                        triangles[ti + 1] = tris[ti + 1];
                        triangles[ti] = tris[ti + 2];
                    }
                    tris = triangles;
                }

                if (tris.Length > 0)
                {
                    if (!mergeSubMeshes)
                    {
                        // A fresh clone per source and slot gives each its own dictionary key, so
                        // nothing is shared between sources when not merging.
                        Material material = (Material)GameObject.Instantiate(mat);
                        matMap[material] = mat;
                        mat = material;
                    }

                    if (mat != null && !subMeshes.ContainsKey(mat))
                    {
                        subMeshes.Add(mat, new List<int>());
                    }

                    for (var i = 0; i < tris.Length; i++)
                    {
                        // Indices were local to this mesh. Adding offset makes them point at where
                        // its vertices now sit in the shared list.
                        tris[i] = tris[i] + offset;
                    }

                    // Append submesh
                    List<int> dest = subMeshes[mat];
                    if (batchedMesh != null)
                    {
                        BatchedMesh.SubmeshInfo submeshInfo = new BatchedMesh.SubmeshInfo();
                        // offset counts indices already in the destination list, while count is in
                        // triangles (indices divided by 3). submesh is this material's position
                        // among the keys.
                        submeshInfo.offset = dest.Count;
                        submeshInfo.count = tris.Length / 3;
                        submeshInfo.submesh = subMeshes.Keys.ToList().IndexOf(mat);
                        batchedMesh.submeshes[m] = submeshInfo;
                    }
                    dest.AddRange(tris);
                }
            }
        }
    }

    /// <summary>
    /// With stripFast set, the filter and renderer are destroyed immediately on each source that
    /// still has a mesh. The GameObject itself and its other components remain.
    /// </summary>
    private static void StripSrc(MeshRenderer[] meshRenderers)
    {
        bool stripFast = true;

        foreach (MeshRenderer rnd in meshRenderers)
        {
            MeshFilter meshFilter = rnd.gameObject.GetComponent<MeshFilter>();
            if (meshFilter != null && meshFilter.sharedMesh != null)
            {
                if (stripFast)
                {
                    GameObject.DestroyImmediate(meshFilter);
                    GameObject.DestroyImmediate(rnd);
                }
                else
                {
                    meshFilter.sharedMesh = null;
                    rnd.sharedMaterials = new Material[0];    // Without this line rooms with ShadowMode=On still render source!?!?
                    rnd.enabled = false;
                }
            }
        }
    }

    // Some of these meshes are saved with readable on. Be a shame to loose extra data, so went and cloned them.
    // Might want to strip readabilty if memory is precious, but perfect for now.
    private static void EnsureReadableMeshes(MeshRenderer[] meshRenderers)
    {
        // The cache makes each non-readable shared mesh cloned only once. Every filter that shared
        // it is then pointed at the same clone.
        var cache = new Dictionary<Mesh, Mesh>();

        foreach (MeshRenderer rnd in meshRenderers)
        {
            MeshFilter meshFilter = rnd.gameObject.GetComponent<MeshFilter>();
            if (meshFilter != null && meshFilter.sharedMesh != null)
            {
                Mesh mesh = meshFilter.sharedMesh;
                if (!mesh.isReadable)
                {
                    if (!cache.ContainsKey(mesh))
                    {
                        Mesh newMesh = CloneMesh(mesh);
                        // The hex instance ID suffix keeps clone names distinct from their source
                        // and from each other.
                        newMesh.name = mesh.name + "_" + newMesh.GetInstanceID().ToString("X");
                        cache[mesh] = newMesh;
                        Debug.LogWarning("Replacing sharedMesh with readable clone: " + newMesh.name, meshFilter);
                    }
                    meshFilter.sharedMesh = cache[mesh];
                }
            }
        }
    }

    /// <summary>
    /// Points each source's BatchedMesh entries at the combined submesh that now holds that
    /// material, using the slot numbers from CombineMeshRenderers. Renderers without a BatchedMesh
    /// are skipped. Slots past the mesh's submesh count and null materials are left untouched.
    /// </summary>
    private static void SetupSubmeshIndices(MeshRenderer[] meshRenderers, Dictionary<Material, int> matIndex)
    {
        foreach (MeshRenderer rnd in meshRenderers)
        {
            // For each combined object the BatchedMesh contains array of sub-mesh indices.
            BatchedMesh batchedMesh = rnd.gameObject.GetComponent<BatchedMesh>();
            if (batchedMesh == null)
            {
                continue;
            }

            int numSubs = 0;
            MeshFilter mf = rnd.gameObject.GetComponent<MeshFilter>();
            if (mf != null && mf.sharedMesh != null)
            {
                numSubs = mf.sharedMesh.subMeshCount;
            }

            // These are object local materials and index accordingly
            Material[] materials = rnd.sharedMaterials;
            int m = 0;
            foreach (Material material in materials)
            {
                if (material != null)
                {
                    if (m < numSubs)
                    {
                        int mi = matIndex[material];
                        batchedMesh.submeshes[m].submesh = mi;
                    }
                }
                m++;
            }
        }
    }

    /// <summary>
    /// Replaces gameObj with a copy that has the same name and parent, and destroys the original at
    /// once. Callers must switch to the returned clone.
    /// </summary>
    public static GameObject CloneGameObject(GameObject gameObj)
    {
        GameObject clone = (GameObject)GameObject.Instantiate(gameObj);
        clone.name = gameObj.name;
        clone.transform.parent = gameObj.transform.parent;
        GameObject.DestroyImmediate(gameObj);
        return clone;
    }

    // Simple mesh clone, doesn't attempt to copy tangents, etc...
    private static Mesh CloneMesh(Mesh mesh)
    {
        Mesh newMesh = new Mesh();
        newMesh.name = mesh.name;
        newMesh.bounds = mesh.bounds;

        // The submesh count and vertices are set before SetTriangles, so each submesh index is
        // valid and the triangle indices have vertices to refer to.
        newMesh.subMeshCount = mesh.subMeshCount;
        if (mesh.vertices != null)
        {
            newMesh.vertices = mesh.vertices;
        }

        for (var i = 0; i < mesh.subMeshCount; i++)
        {
            newMesh.SetTriangles(mesh.GetTriangles(i), i);
        }

        // Copies normals, both color forms, four UV sets and tangents wherever they are non-null.
        if (mesh.normals != null) newMesh.normals = mesh.normals;
        if (mesh.colors != null) newMesh.colors = mesh.colors;
        if (mesh.colors32 != null) newMesh.colors32 = mesh.colors32;
        if (mesh.uv != null) newMesh.uv = mesh.uv;
        if (mesh.uv2 != null) newMesh.uv2 = mesh.uv2;
        if (mesh.uv3 != null) newMesh.uv3 = mesh.uv3;
        if (mesh.uv4 != null) newMesh.uv4 = mesh.uv4;
        if (mesh.tangents != null) newMesh.tangents = mesh.tangents;

        return newMesh;
    }

    /// <summary>
    /// Concatenates the per-root results. If roots are nested, the same renderer can appear more
    /// than once.
    /// </summary>
    public static MeshRenderer[] GetRenderers(bool staticOnly, bool includeInactive, params GameObject[] root)
    {
        List<MeshRenderer> results = new List<MeshRenderer>();

        foreach (GameObject go in root)
        {
            results.AddRange(GetRenderers(staticOnly, includeInactive, go));
        }
        return results.ToArray();
    }

    /// <summary>
    /// Across every LODGroup in the scene, including inactive children, it destroys the filter and
    /// renderer of direct children whose names contain "_LOD" but not "_LOD0". For example,
    /// Chair_LOD1 is removed and Chair_LOD0 is kept.
    /// </summary>
    public static void StripLODRenderers()
    {
        LODGroup[] groups = LODGroup.FindObjectsOfType<LODGroup>();
        foreach (LODGroup group in groups)
        {
            MeshRenderer[] partsAll = group.gameObject.GetComponentsInChildren<MeshRenderer>(true);
            foreach (MeshRenderer rnd in partsAll)
            {
                if (rnd.name.Contains("_LOD") && rnd.transform.parent.GetComponent<LODGroup>() == group && !rnd.name.Contains("_LOD0"))
                {
                    MeshFilter meshFilter = rnd.gameObject.GetComponent<MeshFilter>();
                    if (meshFilter != null && meshFilter.sharedMesh != null)
                    {
                        GameObject.DestroyImmediate(meshFilter);
                        GameObject.DestroyImmediate(rnd);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns renderers under root that are enabled (unless includeInactive is set), are not
    /// higher LOD levels, and carry no blacklisted component. staticOnly picks only static objects.
    /// Otherwise only non-static ones are returned, so the two modes never overlap. A null root
    /// gives an empty array.
    /// </summary>
    public static MeshRenderer[] GetRenderers(bool staticOnly, bool includeInactive, GameObject root)
    {
        List<MeshRenderer> results = new List<MeshRenderer>();

        if (root != null)
        {
            MeshRenderer[] parts = root.GetComponentsInChildren<MeshRenderer>(includeInactive);

            foreach (MeshRenderer rnd in parts)
            {
                // WORKAROUND LOD renderers are hidden otherwise we get seam-of-doom and momentary freezes on iPad, don't export them!
                if (!includeInactive && !rnd.enabled)
                {
                    continue;
                }
                // Unlike StripLODRenderers, this skips a renderer whose parent has any LODGroup,
                // not just one specific group.
                if (rnd.name.Contains("_LOD") && rnd.transform.parent.GetComponent<LODGroup>() != null && !rnd.name.Contains("_LOD0"))
                {
                    continue;
                }

                if (!ContainsBlacklistedComponent(rnd.gameObject))
                {
                    if (staticOnly && rnd.gameObject.isStatic)
                    {
                        results.Add(rnd);
                    } else if (!staticOnly && !rnd.gameObject.isStatic)
                    {
                        results.Add(rnd);
                    }
                }
            }
        }

        return results.ToArray();
    }

    /// <summary>
    /// Keeps renderers without a mesh and those whose bounds' min or max corner lies inside bounds.
    /// For any other renderer the whole GameObject is destroyed, children included. A renderer
    /// whose bounds fully enclose the region, with neither corner inside, is therefore removed.
    /// </summary>
    public static MeshRenderer[] FilterRenderers(MeshRenderer[] meshRenderers, Bounds bounds)
    {
        List<MeshRenderer> collection = new List<MeshRenderer>();

        foreach (var rnd in meshRenderers)
        {
            MeshFilter meshFilter = rnd.gameObject.GetComponent<MeshFilter>();
            bool noXform = meshFilter == null || meshFilter.sharedMesh == null;
            bool insideBounds = bounds.Contains(rnd.bounds.min) || bounds.Contains(rnd.bounds.max);
            if (noXform || insideBounds)
            {
                collection.Add(rnd);
            }
            else
            {
                Debug.LogWarning("Renderer out-of-bounds: " + rnd.gameObject);
                GameObject.DestroyImmediate(rnd.gameObject);
            }
        }

        return collection.ToArray();
    }

    /// <summary>
    /// True if any shared material name contains "ShadowOnly" as a substring.
    /// </summary>
    public static bool ContainsShadowMaterial(Renderer rnd)
    {   // Very expensive, let's do this offline or cache for reuse
        bool containsShadowMaterial = false;
        foreach (var mat in rnd.sharedMaterials)
        {
            if (mat.name.Contains("ShadowOnly"))
            {
                containsShadowMaterial = true;
                break;
            }
        }
        return containsShadowMaterial;
    }

    /// <summary>
    /// Looks only at components on go itself, not on its children, and stops at the first match.
    /// </summary>
    public static bool ContainsBlacklistedComponent(GameObject go)
    {
        bool containsBlacklistedComponent = false;
        foreach (System.Type type in blacklist)
        {
            Component component = go.GetComponent(type);
            if (component != null)
            {
                containsBlacklistedComponent = true;
                break;
            }
        }
        return containsBlacklistedComponent;
    }

    /// <summary>
    /// Two arrays are equal when they have the same length and hold the same materials in the same
    /// order, so [A, B] differs from [B, A].
    /// </summary>
    public class MaterialsComparer : IEqualityComparer<Material[]>
    {
        public bool Equals( Material[] x, Material[] y ) {
            if ( x.Length != y.Length ) {
                return false;
            }
            for ( int i = 0; i < x.Length; i++ ) {
                if ( x[i] != y[i] ) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Combines element hashes in order with 17 and 23, so arrays that Equals treats as equal
        /// hash alike. Null entries contribute 0.
        /// </summary>
        public int GetHashCode( Material[] obj ) {
            int result = 17;
            for ( int i = 0; i < obj.Length; i++ ) {
                result = result * 23 + ( obj[i] != null ? obj[i].GetHashCode() : 0 );
            }
            return result;
        }
    }
}
