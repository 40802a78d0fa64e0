/*
 * Draws a tube through a line of vertices, each with its own radius and colour, as a mesh on this
 * object's MeshFilter: a ring of CrossSegments vertices around each point, joined to the next ring.
 * The points follow child transforms (_transformPos), so a chain of jointed bodies bends the tube.
 * RebuildPoints makes one child point per vertex from the point prefab, each jointed to the one
 * before.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TubeRenderer : MonoBehaviour
{
	[Serializable]
	public class TubeVertex
	{
		public Vector3 point = Vector3.zero;
		public float radius = 1f;
		public Color color = Color.white;

		public TubeVertex(Vector3 pt, float r, Color c)
		{
			point = pt;
			radius = r;
			color = c;
		}
	}

	/// <summary>
	/// Points are in this object's local space; LateUpdate overwrites each one from the matching
	/// entry of _transformPos whenever the two lists have the same length.
	/// </summary>
	public List<TubeVertex> vertices = new List<TubeVertex>();
	public List<Transform> _transformPos = new List<Transform>();

	[SerializeField]
	private int CrossSegments = 8;
	[SerializeField]
	private float PointSpacing = 0.1f;

	[SerializeField]
	private GameObject _pointPrefab;

	private Mesh m_mesh;

	public void RebuildPoints()
	{
		// The old points are destroyed before new ones are made, so each vertex ends up with only
		// one child point.
		foreach (Transform point in _transformPos)
		{
			if (point != null)
				Destroy(point.gameObject);
		}
		_transformPos.Clear();

		Rigidbody previous = null;
		for (int i = 0; i < vertices.Count; i++)
		{
			Vector3 local = vertices[i].point + Vector3.forward * (PointSpacing * i);
			GameObject go = _pointPrefab != null
				? Instantiate(_pointPrefab)
				: new GameObject("TubePoint", typeof(TubeRendererPoint));
			go.transform.parent = transform;
			go.transform.localPosition = local;
			go.transform.localRotation = Quaternion.identity;

			Rigidbody body = go.GetComponent<Rigidbody>();
			CharacterJoint joint = go.GetComponent<CharacterJoint>();
			// The first point's joint gets a null body. A point whose prefab has no Rigidbody also
			// leaves a null for the next point's joint.
			if (joint != null)
				joint.connectedBody = previous;
			previous = body;

			_transformPos.Add(go.transform);
		}
	}

	void LateUpdate()
	{
		// If the counts differ, the sync is skipped and the tube is built from the stored points.
		if (_transformPos.Count == vertices.Count)
		{
			for (int i = 0; i < vertices.Count; i++)
			{
				if (_transformPos[i] != null)
					vertices[i].point = transform.InverseTransformPoint(_transformPos[i].position);
			}
		}

		BuildMesh();
	}

	private void BuildMesh()
	{
		if (m_mesh == null)
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter == null)
				filter = gameObject.AddComponent<MeshFilter>();
			m_mesh = new Mesh();
			filter.mesh = m_mesh;
		}

		int count = vertices.Count;
		int ring = Mathf.Max(CrossSegments, 3);
		// With fewer than two vertices every array is empty, so the mesh is cleared.
		var meshVertices = new Vector3[count < 2 ? 0 : count * ring];
		var normals = new Vector3[meshVertices.Length];
		var colors = new Color[meshVertices.Length];
		var uvs = new Vector2[meshVertices.Length];
		var triangles = new int[count < 2 ? 0 : (count - 1) * ring * 6];

		for (int i = 0; i < count && count >= 2; i++)
		{
			// Inner rings face along the line from the previous point to the next one; end rings
			// use their single neighbour, so ring 0 faces from point 0 towards point 1.
			Vector3 along = vertices[Mathf.Min(i + 1, count - 1)].point - vertices[Mathf.Max(i - 1, 0)].point;
			Quaternion rotation = along.sqrMagnitude > 0f ? Quaternion.FromToRotation(Vector3.forward, along) : Quaternion.identity;

			for (int j = 0; j < ring; j++)
			{
				float angle = j * 2f * Mathf.PI / ring;
				Vector3 outward = rotation * new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
				int v = i * ring + j;
				meshVertices[v] = vertices[i].point + outward * vertices[i].radius;
				normals[v] = outward;
				colors[v] = vertices[i].color;
				uvs[v] = new Vector2((float)j / ring, (float)i / (count - 1));

				if (i < count - 1)
				{
					// On the last segment of a ring this wraps back to vertex 0, which closes the
					// tube.
					int next = (j + 1) % ring;
					int t = (i * ring + j) * 6;
					triangles[t] = v;
					triangles[t + 1] = i * ring + next;
					triangles[t + 2] = v + ring;
					triangles[t + 3] = i * ring + next;
					triangles[t + 4] = (i + 1) * ring + next;
					triangles[t + 5] = v + ring;
				}
			}
		}

		// Triangles are emptied first so that the old indices never point past a shorter vertex
		// array.
		m_mesh.triangles = new int[0];
		m_mesh.vertices = meshVertices;
		m_mesh.normals = normals;
		m_mesh.colors = colors;
		m_mesh.uv = uvs;
		m_mesh.triangles = triangles;
		m_mesh.RecalculateBounds();
	}
}
