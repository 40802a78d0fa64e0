/*
 * Tints a book mesh's vertex colours with one entry of _bookCol, chosen at random unless
 * colorOverride is zero or more. Start runs Recolor on this object's mesh. TintColors instead
 * fills a caller's array from another mesh and stores its random pick in colorOverride.
 */
using UnityEngine;

public class BookColourChange : MonoBehaviour
{
	[SerializeField]
	Color[] _bookCol;

	Mesh bookMesh;
	Color[] bookColours;
	Color[] origBookColours;
	public int colorOverride = -1;

	// Use this for initialization
	void Start ()
	{
		MeshFilter comp = GetComponent<MeshFilter>();
		if (comp != null)
		{
			bookMesh = comp.mesh;
			origBookColours = bookMesh.colors;
			Recolor();
		}
	}
	
	void Recolor()
	{
		int id = colorOverride >= 0 ? colorOverride : Random.Range(0, _bookCol.Length);

		Color col = _bookCol[id];
		bookColours = origBookColours;

		for (int i = 0; i < bookMesh.vertexCount; i++)
		{
			// Pure black vertices become white. Others are multiplied component by component, so
			// (0.5,0.5,0.5,1) times red (1,0,0,1) gives (0.5,0,0,1).
			bookColours[i] = bookColours[i] == Color.black ? Color.white : bookColours[i] * col;
		}
		bookMesh.colors = bookColours;
	}

	public void TintColors(Color[] bookColours, Mesh mesh)
	{
		Color[] origBookColours = mesh.colors;

		int i = Random.Range(0, _bookCol.Length);
		colorOverride = i;
		Color col = _bookCol[i];


		for (int j = 0; j < mesh.vertexCount; j++)
		{
			bookColours[j] = origBookColours[j] == Color.black ? Color.white : origBookColours[j] * col;
		}
	}
}
