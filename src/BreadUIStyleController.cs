/*
 * Keeps the bread's handle labels in step with its owner's control scheme. Start finds the
 * BreadControl on this object and the owning player. It subscribes to scheme changes and applies
 * the current scheme at once, so the style is set before the first change arrives. OnDestroy
 * removes the subscription. Each frame under keyboard and mouse, the pivot and hold prompt texts
 * show the abbreviated keys bound to each enabled corner.
 */
using ZenriVik;
using UnityEngine;

public class BreadUIStyleController : MonoBehaviour
{
	private BreadControl Bread;
	private Player Owner;
	private UserInputInterface m_userInput;

	private void Awake()
	{
		this.gameObject.EnsureComponent<UserInputInterface>(ref m_userInput);
	}
	
	// Use this for initialization
	void Start () 
	{
		Bread = GetComponent<BreadControl>();
		Owner = ZenriVik.LTGame.Instance.Players[Bread.PlayerIndex];
		Owner.ControlSelection.SchemeChanged += OnControlSchemeChanged;
		OnControlSchemeChanged(Owner.ControlSelection.ActiveScheme);
	}

	protected void OnDestroy()
	{
		Owner.ControlSelection.SchemeChanged -= OnControlSchemeChanged;
	}

	private void OnControlSchemeChanged(ZenriVik.ControlSchemes controlSchemes)
	{
		// The scheme argument is ignored; the style comes from the owner's
		// DetermineControlUIStyle.
		if(Bread.HandlesUI != null) Bread.HandlesUI.ActiveStyle = Owner.DetermineControlUIStyle();
	}

	// Update is called once per frame
	void Update()
	{
		if (Bread == null || Bread.HandlesUI == null)
		{
			return;
		}

		for (int i = 0; i < Bread.corners.Length; i++)
		{
			var cornerUI = Bread.HandlesUI.GetCorner(i);

			// Unity's bool conversion also treats destroyed handle objects as missing.
			if (!cornerUI)
			{
				continue;
			}

			var corner = cornerUI.Corner;

			if (!corner.enabled)
			{
				continue;
			}

			switch (Owner.ControlSelection.ActiveScheme)
			{
				case ZenriVik.ControlSchemes.KeyboardAndMouse:
				
					// Text is rewritten every frame, so rebinding a key shows up without any
					// event.
					var primaryKey = m_userInput.Context<TraversalInputContext>().KeyboardBindings.GetBinding(corner.pivotAction);
					var primaryKeyAbbreviation = CustomisableKeyBindingButton.KeyboardKeyAbbreviations(primaryKey);
					cornerUI.UI.PivotUI.Text =  primaryKeyAbbreviation;

					var secondaryKey = m_userInput.Context<TraversalInputContext>().KeyboardBindings.GetBinding(corner.holdAction);
					var secondaryKeyAbbreviation = CustomisableKeyBindingButton.KeyboardKeyAbbreviations(secondaryKey);
					cornerUI.UI.HoldUI.Text = secondaryKeyAbbreviation;

					break;
				case ZenriVik.ControlSchemes.Gamepad:
					// Gamepad leaves the prompt texts as they were.
					break;
			}
		}
	}
}
