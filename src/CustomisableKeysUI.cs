/*
 * Keeps at most one selected and one highlighted key-binding button among the buttons found under
 * this object, and drives the overlays and message boxes around them. Each setter switches the old
 * button off and the new one on, then moves the overlay and the button to the end of the sibling
 * order. Update enforces that a selection clears every highlight, shows the matching overlay and
 * moves each message beside its active button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CustomisableKeysUI:MonoBehaviour
{
	public CustomisableKeyBindingButton SelectedButton
	{
		get
		{
			return m_selectedButton;
		}
		set
		{
			if(m_selectedButton!=value)
			{
				if(m_selectedButton!=null)
				{
					m_selectedButton.Selected=false;
				}

				m_selectedButton = value;

				if(m_selectedButton !=null)
				{
					m_selectedButton.Selected=true;
					// The overlay moves first and the button second, so within a shared parent the
					// button ends up last and is drawn above its overlay.
					_remapOverlayImageRect.SetAsLastSibling();
					m_selectedButton.transform.SetAsLastSibling();
				}
			}
		}
	}

	public CustomisableKeyBindingButton HighlightedButton
	{
		get
		{
			return m_highlightedbutton;
		}
		set
		{
			if(m_highlightedbutton!=value)
			{
				if(m_highlightedbutton!=null)
				{
					m_highlightedbutton.Highlighted=false;
				}
				
				m_highlightedbutton = value;
				
				if(m_highlightedbutton !=null)
				{
					m_highlightedbutton.Highlighted=true;
					_overlayImageRect.SetAsLastSibling();
					m_highlightedbutton.transform.SetAsLastSibling();
				}
			}
		}
	}

	public void SelectButton(CustomisableKeyBindingButton button)
	{
		SelectedButton = button;
	}

	public void DeSelectButton(CustomisableKeyBindingButton button)
	{
		// Clears whatever button is selected; the argument is not compared with the current
		// selection.
		SelectedButton = null;
	}

	private void Update()
	{
		// Checks each button's own flag rather than m_selectedButton, so a button selected
		// directly through its setter still counts.
		bool anySelected = m_buttons.Any((button) =>
		{
			return button.Selected;
		});

		bool anyHighlighted = m_buttons.Any((button) =>
		{
			return button.Highlighted;
		});

		if(anySelected){
			//disable any highlights
			foreach(var customisableKeyBindingButton in m_buttons.Where(
				(customisableKeyBindingButton) => {return customisableKeyBindingButton.Highlighted;}))
			{
				customisableKeyBindingButton.Highlighted = false;
			}
			// Cleared on the field rather than the property, so no setter runs; the loop above has
			// already turned the highlights off.
			m_highlightedbutton = null;
		}
		
		_overlayImageRect.gameObject.SetActive(anyHighlighted && ! anySelected);
		
		_remapOverlayImageRect.gameObject.SetActive(anySelected);

		if(m_selectedButton != null)
		{
			_remapMessageRect.transform.position = m_selectedButton.transform.position;
		}
		else
		{
			// With no active button, the message rect moves to the front of the sibling order and
			// is drawn beneath its siblings.
			_remapMessageRect.SetAsFirstSibling();
		}	

		if(m_highlightedbutton != null)
		{
			_highlightMessageRect.transform.position = m_highlightedbutton.transform.position;
		}
		else
		{
			_highlightMessageRect.SetAsFirstSibling();
		}	
	}


	[SerializeField] private Image _overlayImage;
	
	[SerializeField] private RectTransform _overlayImageRect;
	
	[SerializeField] private RectTransform _remapOverlayImageRect;
	
	[SerializeField] private RectTransform _remapMessageRect;
	
	[SerializeField] private RectTransform _highlightMessageRect;

	private void Awake()
	{
		// Collected once here, so Update never sees buttons added under this object later.
		m_buttons = GetComponentsInChildren<CustomisableKeyBindingButton>();
	}

	private CustomisableKeyBindingButton m_selectedButton;

	private CustomisableKeyBindingButton m_highlightedbutton;

	private CustomisableKeyBindingButton[] m_buttons;
}
