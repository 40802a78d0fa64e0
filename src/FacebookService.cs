using UnityEngine;

/// <summary>
/// Basic Facebook Post plugin.
/// </summary>
public class FacebookService : MonoBehaviour, IService
{
    private const string AppId = "YOUR_FACEBOOK_APP_ID";
    private const string ShareUrl = "https://www.facebook.com/dialog/feed";

    public static void Share(string link, string pictureLink, string name, string caption, string description)
    {
        // The redirect_uri is a fixed, unescaped part of the URL.
        string url = ShareUrl +
        "?app_id=" + AppId +
        "&link=" + WWW.EscapeURL(link) +
        "&picture=" + WWW.EscapeURL(pictureLink) +
        "&name=" + WWW.EscapeURL(name) +
        "&description=" + WWW.EscapeURL(description) +
        "&redirect_uri=http://www.facebook.com";

        Application.OpenURL(url);
    }

    /// <summary>
    /// Sends only the picture and description, with no link, name or redirect_uri.
    /// </summary>
    public static void ShareLink(string pictureLink, string description)
    {
        string destinationUrl = ShareUrl + 
            "?app_id=" + AppId +
            "&picture=" + WWW.EscapeURL(pictureLink) +
            "&description=" + WWW.EscapeURL(description);

        Application.OpenURL(destinationUrl);
    }
}
