/*
 * Writes one title onto the cover and spine texts. The title comes from a BookNameList (the
 * assigned one, else one found in the scene), or a fixed fallback when there is none.
 */
using UnityEngine;

public class BookName : MonoBehaviour
{
	[SerializeField]
	BookNameList _names;
	[SerializeField]
	TextMeshUnlocalized cover;
	[SerializeField]
	TextMeshUnlocalized spine;

	void SetName(string bookName)
	{
		cover.Text = bookName;
		spine.Text = bookName;

		// A backslash followed by n becomes a line break on the cover but a space on the spine.
		cover.Text = cover.Text.Replace("\\n", "\n");
		spine.Text = spine.Text.Replace("\\n", " ");
	}

	// Use this for initialization
	void Start ()
	{
		if (_names == null)
		{
			var foundNames = FindObjectOfType<BookNameList>();
			if (foundNames != null)
			{
				_names = foundNames;
				SetName(_names.GetRandomNameWithoutRepeats());
			}
			else
			{
				SetName("Armabreaddon");
			}
		}
		else
		{
			SetName(_names.GetRandomNameWithoutRepeats());
		}
	}
}
