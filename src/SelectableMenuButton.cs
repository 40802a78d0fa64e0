/*
 * A menu button with two separate slide tweeners: one plays the selection slide together with a
 * label tint fade, the other shows or hides the button.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class SelectableMenuButton : MonoBehaviour {

	public SlideUITweener SelectionTweens;
	public SlideUITweener VisibilityTweens;

	public Button Button;
	public Text LabelText;

	public Color SelectedTextTint = new Color(1, 1, 1, 1);
	public Color UnselectedTextTint = new Color(1, 1, 1, 1);



	bool m_selected;
	public bool Selected{
		get{ return m_selected; }
		set{
			m_selected = value;
			if( value ){
				SelectionTweens.SlideOut();
				HOTween.To(LabelText, 0.1f, new TweenParms().Prop("color", SelectedTextTint).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			} else{
				SelectionTweens.SlideIn();
				HOTween.To(LabelText, 0.1f, new TweenParms().Prop("color", UnselectedTextTint).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			}
		}
	}

	bool m_isVisible;
	public bool Visible{
		get{ return m_isVisible; }
		set{
			// Acts only on a real change and updates the flag after calling Show or Hide, because
			// those return early based on the old flag.
			if( m_isVisible != value ){
				if( value ){
					Show();
				} else{
					Hide();
				}
				m_isVisible = value;
			}
		}
	}

	/// <summary>
	/// Called directly, Show and Hide leave m_isVisible unchanged; the delay is passed on to the
	/// visibility tweener.
	/// </summary>
	public void Show( float delay = 0 ){
		if( m_isVisible ){
			return;
		}
		VisibilityTweens.SlideIn( delay );
	}

	public void Hide( float delay = 0 ){
		if( !m_isVisible ){
			return;
		}
		VisibilityTweens.SlideOut( delay );
	}
}
