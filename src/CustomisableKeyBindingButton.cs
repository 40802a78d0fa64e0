/*
 * Shows one rebindable traversal action as a button whose label or arrow icon mirrors the key
 * currently bound to that action. Selected and Highlighted are independent flags: each setter
 * plays its slide tween, tweens the label colour and raises the matching event. Awake forces both
 * flags to false, so the unselected look and its events run once at start. Update polls the
 * traversal keyboard bindings every frame, so the display follows binding changes made anywhere.
 * It shows a rotated arrow sprite for arrow keys and the short text from KeyboardKeyAbbreviations
 * for any other key.
 */
using System;
using Holoville.HOTween;
using ZenriVik;
using ZenriVik.Debugging;
using ZenriVik.Input.Research.UserInput.Project.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomisableKeyBindingButton:MonoBehaviour
{
	/// <summary>
	/// Raised by the Selected and Highlighted setters with this button as the argument, on every
	/// assignment, including a repeat of the current value.
	/// </summary>
	public event Action<CustomisableKeyBindingButton> OnSelect,OnDeselect,OnHighlight,OnUnHighlight;

	/// <summary>
	/// May be left null; the setters then skip the slide and only tween the label colour.
	/// </summary>
	public SlideUITweener SelectionTweens;
	public SlideUITweener HighlightTweens;

	public Image ArrowSprite;

	[ExposedMethod("ToggleSelect")]
	public string TestToggleSelect="Toggle Select";

	[ExposedMethod("ToggleHighlight")]
	public string TestToggleHighlight="Toggle Highlight";

	private bool m_selected=true;

	public UITextUnlocalized LabelText;
	private bool m_highlighted=true;
	/// <summary>
	/// Update overwrites this every frame from the traversal bindings for TraversalAction, so a
	/// value written here lasts at most until the next frame.
	/// </summary>
	public KeyCode MappedKey;
	/// <summary>
	/// The action whose binding this button displays, and which KeyCustomisationController rebinds
	/// to the next key pressed while this button is selected.
	/// </summary>
	public TraversalKeyBindings.Actions TraversalAction;
	/// <summary>
	/// The setters tween these onto LabelText; all four default to opaque white, so state changes
	/// show no colour difference until they are assigned.
	/// </summary>
	public Color SelectedTextTint=new Color(1,1,1,1);
	public Color UnselectedTextTint=new Color(1,1,1,1);
	public Color HighlightedTextTint=new Color(1,1,1,1);
	public Color UnHighlightedTextTint=new Color(1,1,1,1);

	private UserInputInterface _userInput;
	
	public RectTransform RectTransform
	{
		get
		{
			return m_rectTransform;
		}
	}

	public bool Selected
	{
		get
		{
			return m_selected;
		}
		set
		{
			// There is no equality check, so assigning the current value again replays the tweens
			// and raises OnSelect or OnDeselect again.
			m_selected=value;

			if(value)
			{
				if(SelectionTweens!=null)
				{
					// Selecting slides the selection tween out and deselecting slides it in;
					// Highlighted uses the same pairing with HighlightTweens.
					SelectionTweens.SlideOut();	
				}

				// Selected and Highlighted both animate the same Color property on LabelText over
				// 0.1 s. The timescale-independent update keeps the fade running even when
				// Time.timeScale is zero.
				HOTween.To(LabelText,0.1f,new TweenParms().Prop("Color",SelectedTextTint).UpdateType(UpdateType.TimeScaleIndependentUpdate));

				if(OnSelect!=null)
				{
					OnSelect(this);
				}
			}
			else
			{
				if(SelectionTweens!=null)
				{
					SelectionTweens.SlideIn();	
				}

				HOTween.To(LabelText,0.1f,new TweenParms().Prop("Color",UnselectedTextTint).UpdateType(UpdateType.TimeScaleIndependentUpdate));

				if(OnDeselect!=null)
				{
					OnDeselect(this);
				}
			}
		}
	}

	public void ToggleSelect()
	{
		Selected=!Selected;
	}
	public bool Highlighted
	{
		get
		{
			return m_highlighted;
		}
		set
		{
			m_highlighted=value;

			if(value)
			{
				if(HighlightTweens!=null)
				{
					HighlightTweens.SlideOut();	
				}

				HOTween.To(LabelText,0.1f,new TweenParms().Prop("Color",HighlightedTextTint).UpdateType(UpdateType.TimeScaleIndependentUpdate));

				if(OnHighlight!=null)
				{
					OnHighlight(this);
				}
			}
			else
			{
				if(HighlightTweens!=null)
				{
					HighlightTweens.SlideIn();	
				}

				HOTween.To(LabelText,0.1f,new TweenParms().Prop("Color",UnHighlightedTextTint).UpdateType(UpdateType.TimeScaleIndependentUpdate));

				if(OnUnHighlight!=null)
				{
					OnUnHighlight(this);
				}
			}
		}
	}
	public void ToggleHighlight()
	{
		Highlighted=!Highlighted;
	}

	private void Update()
	{
		// The binding is read fresh each frame, so a key saved elsewhere appears on the next
		// frame; _userInput must already have been set by Awake.
		MappedKey=_userInput.Context<TraversalInputContext>().KeyboardBindings.GetBinding(TraversalAction);


		// Arrow keys are drawn as the arrow sprite with the label hidden. Rotations are about z,
		// relative to UpArrow's 0: DownArrow gives 180, LeftArrow 90 and RightArrow -90.
		switch(MappedKey)
		{
			case KeyCode.UpArrow:
				LabelText.gameObject.SetActive(false);
				ArrowSprite.rectTransform.rotation=Quaternion.Euler(0,0,0);
				ArrowSprite.enabled=true;
				break;
			
			case KeyCode.DownArrow:
				LabelText.gameObject.SetActive(false);
				ArrowSprite.rectTransform.rotation=Quaternion.Euler(0,0,180);
				ArrowSprite.enabled=true;
				break;
			
			case KeyCode.RightArrow:
				LabelText.gameObject.SetActive(false);
				ArrowSprite.rectTransform.rotation=Quaternion.Euler(0,0,-90);
				ArrowSprite.enabled=true;
				break;
			
			case KeyCode.LeftArrow:
				LabelText.gameObject.SetActive(false);
				ArrowSprite.rectTransform.rotation=Quaternion.Euler(0,0,90);
				ArrowSprite.enabled=true;
				break;
			
			default:
				// Any other key resets the sprite rotation, hides the sprite and shows the
				// abbreviation; for example, KeyCode.Space gives "Spc" and KeyCode.None gives
				// "n/a".
				ArrowSprite.rectTransform.rotation=Quaternion.Euler(0,0,0);
				LabelText.Text=KeyboardKeyAbbreviations(MappedKey);
				LabelText.gameObject.SetActive(true);
				ArrowSprite.enabled=false;
				break;
		}
	}
	/// <summary>
	/// Maps a key code to a short label. Keys not listed fall back to the enum name from ToString,
	/// so KeyCode.F5 yields "F5" and KeyCode.A yields "A"; mouse and joystick codes take that
	/// fallback too.
	/// </summary>
	public static string KeyboardKeyAbbreviations(KeyCode code){
		switch (code){
			case KeyCode.Alpha1:{
				return "1";
			}
			case KeyCode.Alpha2:{
				return "2";
			}
			case KeyCode.Alpha3:{
				return "3";
			}
			case KeyCode.Alpha4:{
				return "4";
			}
			case KeyCode.Alpha5: {
				return "5";
			}
			case KeyCode.Alpha6: {
				return "6";
			}
			case KeyCode.Alpha7: {
				return "7";
			}
			case KeyCode.Alpha8: {
				return "8";
			}
			case KeyCode.Alpha9: {
				return "9";
			}
			case KeyCode.Alpha0: {
				return "0";
			}
			case KeyCode.AltGr: {
				return "AltG";
			}
			case KeyCode.Ampersand: {
				return "&";
			}
			case KeyCode.Asterisk: {
				return "*";
			}
			case KeyCode.At: {
				return "@";
			}
			case KeyCode.BackQuote: {
				return "`";
			}
			case KeyCode.Backslash: {
				return "\\";
			}
			case KeyCode.Break: {
				return code.ToString();
			}
			case KeyCode.CapsLock:
				{
					return "CpLk";
				}
			case KeyCode.Caret: {
				return "^";
			}
			case KeyCode.Colon: {
				return ":";
			}
			case KeyCode.Comma: {
				return ",";
			}
			case KeyCode.Dollar: {
				return "$";
			}
			case KeyCode.DoubleQuote: {
				return "\"";
			}
			case KeyCode.DownArrow: {
				return "Dwn";
			}
			case KeyCode.End: {
				return "End";
			}
			case KeyCode.Equals: {
				return "=";
			}
			case KeyCode.Escape: {
				return "Esc";
			}
			case KeyCode.Exclaim: {
				return "!";
			}
			case KeyCode.Greater: {
				return ">";
			}
			case KeyCode.Hash: {
				return "#";
			}
			case KeyCode.Insert: {
				return "Ins";
			}
			// Keypad digits carry a "k" prefix, so Keypad7 shows as "k7" while Alpha7 shows as
			// "7".
			case KeyCode.Keypad0: {
				return "k0";
			}
			case KeyCode.Keypad1: {
				return "k1";
			}
			case KeyCode.Keypad2: {
				return "k2";
			}
			case KeyCode.Keypad3: {
				return "k3";
			}
			case KeyCode.Keypad4: {
				return "k4";
			}
			case KeyCode.Keypad5: {
				return "k5";
			}
			case KeyCode.Keypad6: {
				return "k6";
			}
			case KeyCode.Keypad7: {
				return "k7";
			}
			case KeyCode.Keypad8: {
				return "k8";
			}
			case KeyCode.Keypad9: {
				return "k9";
			}
			case KeyCode.KeypadDivide: {
				return "/";
			}
			case KeyCode.KeypadEnter: {
				return "Ent";
			}
			case KeyCode.KeypadEquals: {
				return "k=";
			}
			case KeyCode.KeypadMinus: {
				return "k-";
			}
			case KeyCode.KeypadMultiply: {
				return "k*";
			}
			case KeyCode.KeypadPeriod: {
				return "k.";
			}
			case KeyCode.KeypadPlus: {
				return "k+";
			}
			case KeyCode.LeftAlt: {
				return "Alt";
			}
			case KeyCode.LeftApple: {
				return "Cmd";
			}
			case KeyCode.LeftArrow: {
				return "Lft";
			}
			case KeyCode.LeftBracket: {
				return "[";
			}
			case KeyCode.LeftControl: {
				return "Crtl";
			}
			case KeyCode.LeftParen: {
				return "(";
			}
			case KeyCode.LeftShift: {
				return "Shft";
			}
			case KeyCode.LeftWindows: {
				return "Win";
			}
			case KeyCode.Less: {
				return "<";
			}
			case KeyCode.Minus: {
				return "--";
			}
			case KeyCode.Numlock: {
				return "Num";
			}
			case KeyCode.PageDown: {
				return "PgDn";
			}
			case KeyCode.PageUp: {
				return "PgUp";
			}
			case KeyCode.Pause: {
				return "Paus";
			}
			case KeyCode.Period: {
				return ".";
			}
			case KeyCode.Plus: {
				return "+";
			}
			case KeyCode.Print: {
				return "Prnt";
			}
			case KeyCode.Question: {
				return "?";
			}
			case KeyCode.Quote: {
				return "'";
			}
			case KeyCode.RightAlt: {
				return "RAlt";
			}
			case KeyCode.RightApple: {
				return "RCmnd";
			}
			case KeyCode.RightArrow: {
				return "Rght";
			}
			case KeyCode.RightBracket: {
				return "]";
			}
			case KeyCode.RightControl: {
				return "RCtl";
			}
			case KeyCode.RightParen: {
				return ")";
			}
			case KeyCode.RightShift: {
				return "rSft";
			}
			case KeyCode.RightWindows: {
				return "RWin";
			}
			case KeyCode.ScrollLock: {
				return "ScLk";
			}
			case KeyCode.Semicolon: {
				return ";";
			}
			case KeyCode.Slash: {
				return "/";
			}
			case KeyCode.Space: {
				return "Spc";
			}
			case KeyCode.SysReq: {
				return "SysR";
			}
			case KeyCode.Underscore: {
				return "_";
			}
			case KeyCode.UpArrow: {
				return "Up";
			}
			case KeyCode.None: {
				return "n/a";
			}
			case KeyCode.Backspace: {
				return "bksp";
			}
			case KeyCode.Clear: {
				return "Clr";
			}
			case KeyCode.Delete: {
				return "Del";
			}
			case KeyCode.Return:
				{
					return "Rtn";
				}
			default: {
				return code.ToString();
			}	
		}
	}

	private RectTransform m_rectTransform;

	/// <summary>
	/// Runs before the first Update, which needs both the cached RectTransform and _userInput.
	/// </summary>
	private void Awake()
	{
		m_rectTransform=GetComponent<RectTransform>();

		gameObject.EnsureComponent(ref _userInput);

		// Goes through the setters, so the deselected and unhighlighted tweens, tints and
		// OnDeselect/OnUnHighlight events run once at start.
		Selected = false;

		Highlighted = false;
	}
}
