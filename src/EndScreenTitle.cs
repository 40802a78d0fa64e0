/*
 * Shows one of two title objects on an end screen and fades the title group in or out. Setting
 * Title picks which object is active and starts a fade. Awake applies the starting value, so the
 * lose object is shown until Title is set.
 */
using UnityEngine;

public class EndScreenTitle : MonoBehaviour
{
    public GameObject WinGo;
    public GameObject LoseGo;

    [SerializeField]
    private ChildGraphicAlphaTweener _alphaTweener;

    private EndScreenTitles m_title = EndScreenTitles.NotToast;

    public EndScreenTitles Title {
        get {
            return m_title;
        }
        set {
            m_title = value;
            SetActiveGo(value);
        }
    }

    /// <summary>
    /// None only fades out and leaves both objects' active states as they were. A value not listed
    /// here changes nothing.
    /// </summary>
    private void SetActiveGo(EndScreenTitles title)
    {
        switch (title) {
            case EndScreenTitles.None:
                Hide();
                break;
            case EndScreenTitles.NotToast:
                WinGo.SetActive(false);
                LoseGo.SetActive(true);
                Show();
                break;
            case EndScreenTitles.Toast:
                LoseGo.SetActive(false);
                WinGo.SetActive(true);
                Show();
                break;
        }
    }

    /// <summary>
    /// Both fades take 0.2 seconds, toward full alpha (1) or zero alpha (0) on the tweener's child
    /// graphics.
    /// </summary>
    public void Show()
    {
        _alphaTweener.LerpTo(1, 0.2f);
    }

    public void Hide()
    {
        _alphaTweener.LerpTo(0, 0.2f);
    }


    private void Awake()
    {
        SetActiveGo(Title);
    }
}
