/*
 * Shows one leaderboard row by putting rank, name and score strings into unlocalized text fields.
 * It also exposes the row's background image so callers can restyle it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardViewEntry : MonoBehaviour
{
    [SerializeField]
    private UITextUnlocalized _rankText;
    [SerializeField]
    private UITextUnlocalized _nameText;
    [SerializeField]
    private UITextUnlocalized _scoreText;
    [SerializeField]
    private Image _bgImage;

    /// <summary>
    /// The background image is exposed, for example so a highlighted row can be recoloured.
    /// </summary>
    public Image BackgroundImage
    {
        get
        {
            return _bgImage;
        }
    }

    public void SetRank(string rank)
    {
        _rankText.Text = rank;
    }

    public void SetName(string name)
    {
        _nameText.Text = name;
    }

    public void SetScore(string score)
    {
        _scoreText.Text = score;
    }
}
