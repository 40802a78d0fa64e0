/*
 * Keeps a map from each OverlayMenuOptions value to its MainMenuOption view and tracks one
 * selected option. Setting Selection clears the previous option's Select flag and sets the new
 * one's. Next, previous, left and right moves follow the neighbour links stored on the current
 * option. EnsureInitialized must run before any of these, because every lookup goes through the
 * dictionary it fills.
 */
using UnityEngine;
using Edit;
using System.Collections.Generic;
using Engine.Input;

public class MainMenuOptionUI : MonoBehaviour {
    public MainMenuOption StartOption;
    public MainMenuOption TutorialOption;
    public MainMenuOption LeaderboardOption;
    public MainMenuOption LocaleOption;
    public MainMenuOption SettingsOption;
    public MainMenuOption CreditsOption;
    public MainMenuOption QuitOption; 
    public MainMenuOption May4thOption;
    public MainMenuOption Tf2Option;

    private OverlayMenuOptions m_selection = OverlayMenuOptions.None;

    private Dictionary<OverlayMenuOptions, MainMenuOption> m_optionsByType = new Dictionary<OverlayMenuOptions, MainMenuOption>();
    
    public OverlayMenuOptions Selection {
        get { return m_selection; }
        set {
            // None is never added to the map, so it is skipped when deselecting; assigning None
            // itself throws at the lookup below.
            if (m_selection != OverlayMenuOptions.None)
                Button(m_selection).Select = false;

            m_selection = value;
            Button(m_selection).Select = true;
        }
    }

    public MainMenuOption Button(OverlayMenuOptions option) {
        MainMenuOption o;
        try {
			o = m_optionsByType[option];
        } catch (KeyNotFoundException) {
			// The exception is rethrown with the missing option's name so the message shows which
			// entry is absent.
			throw new KeyNotFoundException("Key \"" + option + "\" not found");
		}

        return o;
    }

	public void SelectNext() {
        // The selection moves along the link held by the current option, so the order comes from
        // the option views, not from the enum.
        Selection = Button(Selection).NextOption;
    }

    public void SelectPrevious() {
        Selection = Button(Selection).PreviousOption;
    }

    public void SelectRight()
    {
        Selection = Button(Selection).RightOption;
    }

    public void SelectLeft()
    {
        Selection = Button(Selection).LeftOption;
    }

    private void AddOption(OverlayMenuOptions option, MainMenuOption view) {
        // A null view is still added; selecting that option later throws NullReferenceException
        // when its Select flag is set.
        if (view == null) {
            Debug.LogWarning("View was null.  Cannot add menu option.");
        } else {
            view.Select = false;
        }

        m_optionsByType.Add(option, view);
    }

    public void EnsureInitialized() {
        AddOption(OverlayMenuOptions.Resume, StartOption);
        AddOption(OverlayMenuOptions.Tutorial, TutorialOption);
        AddOption(OverlayMenuOptions.Settings, SettingsOption);
        AddOption(OverlayMenuOptions.Leaderboard, LeaderboardOption);
        AddOption(OverlayMenuOptions.Locale, LocaleOption);
        AddOption(OverlayMenuOptions.Credits, CreditsOption);
        AddOption(OverlayMenuOptions.Quit, QuitOption);
        AddOption(OverlayMenuOptions.May4th, May4thOption);
        AddOption(OverlayMenuOptions.Tf2, Tf2Option);

        // Resume starts selected, and this comes only after all options are added, because the
        // setter looks Resume up.
        Selection = OverlayMenuOptions.Resume;
    }
}
