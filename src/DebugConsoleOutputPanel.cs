/*
 * Copies Text into the serialized label every frame; Opacity always reads 0.7.
 */
using UnityEngine;








public class DebugConsoleOutputPanel : MonoBehaviour
{
	[SerializeField]
	private UITextUnlocalized _label;

	public float Opacity
	{
		get { return 0.7f; }
		set
		{
		}
	}

	public string Text
	{
		get;
		set;
	}

	void Update()
	{
		_label.Text = Text;
	}
}
