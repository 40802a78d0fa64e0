using UnityEngine;

/// <summary>
/// Basic Twitter Post plugin.
/// </summary>
public class TwitterService : MonoBehaviour, IService
{
    private const string Address = "http://twitter.com/intent/tweet";

    public static void Share(string text, string url, string related, string lang = "en")
    {
        Application.OpenURL(
                Address +
                "?text=" + WWW.EscapeURL(text) +
                "&url=" + WWW.EscapeURL(url) +
                "&related=" + WWW.EscapeURL(related) +
                "&lang=" + WWW.EscapeURL(lang)
            );
    }

    public static void ShareLink(string url, string text, string lang = "en")
    {
        Application.OpenURL(
                Address +
                "?text=" + WWW.EscapeURL(text) +
                "&url=" + WWW.EscapeURL(url) +
                "&lang=" + WWW.EscapeURL(lang)
            );
    }

    /// <summary>
    /// A call with two strings binds to this overload, not the four-parameter Share, because that
    /// one needs at least three arguments; so Share("hi", "en") is read as text and language.
    /// </summary>
    public static void Share(string text, string lang = "en")
    {
        Application.OpenURL(
                Address +
                "?text=" + WWW.EscapeURL(text) +
                "&lang=" + WWW.EscapeURL(lang)
                );
    }

}
