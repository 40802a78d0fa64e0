/*
 * Base for settings tabs, exposing navigation endpoints and the localization key of the tab's
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SettingsScreenTab : MonoBehaviour 
{
    public abstract Selectable FirstSelectable { get; }
    public abstract Selectable LastSelectable { get; }
    public abstract string TabNameLocalizedKey { get; }
}
