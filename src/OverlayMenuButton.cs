/*
 * Holds an overlay menu entry's option, button and submenu. It fades the label colour between the
 * selected and unselected tints over 0.1 seconds with HOTween on time-scale-independent updates,
 * so the fade still runs when Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class OverlayMenuButton : MonoBehaviour {

	public SlideUITweener Tweener;
	public OverlayMenuOptions Option;

	public Button Button;
	public Text LabelText;
	public MenuOverlaySubmenu SubMenu;

	public Color SelectedTextTint = new Color(1, 1, 1, 1);
	public Color UnselectedTextTint = new Color(1, 1, 1, 1);

	bool m_selected;
	public bool Selected{
		get{ return m_selected; }
		set{
			m_selected = value;
			if( value ){
				HOTween.To(LabelText, 0.1f, new TweenParms().Prop("color", SelectedTextTint).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			} else{
				HOTween.To(LabelText, 0.1f, new TweenParms().Prop("color", UnselectedTextTint).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			}
		}
	}
}
