/*
 * Holds the console's typed input in a StringBuilder. Each frame it draws that input, prefixed by
 * CarrotString, into the UITextUnlocalized on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class DebugConsoleInputPanel : MonoBehaviour
{
	private UITextUnlocalized _label;

	private StringBuilder m_inputTextBuilder = new StringBuilder();

	public string CarrotString = ">";

	public string Text
	{
		get { return m_inputTextBuilder.ToString(); }
		set
		{
			m_inputTextBuilder.Length = 0;
			m_inputTextBuilder.Append( value );
		}
	}

	public void Append( string text )
	{
		// Leading spaces are dropped only while the buffer is empty: appending "  help" to nothing
		// stores "help".
		if ( m_inputTextBuilder.Length == 0 && text.StartsWith(" ") )
		{
			text = text.TrimStart(' ');
		}
		m_inputTextBuilder.Append( text );
	}

	public void TrimEnd( int letterCount )
	{
		// Clamped to the current length, so removing 5 letters from "abc" leaves an empty buffer
		// instead of a negative length.
		m_inputTextBuilder.Length -= Mathf.Min( letterCount, m_inputTextBuilder.Length );
	}

	public void Clear()
	{
		Text = string.Empty;
		m_inputTextBuilder.Length = 0;
	}

	protected void Start ()
	{
		_label = this.GetComponent<UITextUnlocalized>();
	}

	void Update ()
	{
		DrawInputBox();
	}

	protected void DrawInputBox()
	{
		// The text is trimmed for display only and the stored text keeps its spaces; "help " shows
		// as "> help".
		_label.Text = CarrotString + " " + m_inputTextBuilder.ToString().Trim();
	}
}
