/*
 * Shows a cloud-save busy indicator whose label is localized and whose background can blink. Awake
 * publishes the component through the static Instance. Start registers it for locale changes and
 * then hides its whole GameObject, so it stays hidden and Update does not run until a caller shows
 * it with Enable(true).
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSaveBusyIndicator : MonoBehaviour, ILocalizable
{
    #region inspector
    public bool Flash = !true;
    public GameObject Background;
    public float FlashFrequency = 2;
    #endregion

    #region private
    private float span = 1;
    private float time;
    private GameObject child;
    private bool onOff;
    private static CloudSaveBusyIndicator instance;
    public Text Text;
    #endregion



    #region public
    public static CloudSaveBusyIndicator Instance
    {
        get
        {
            return instance;
        }
    }

    #endregion

    #region unity
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Blink half-period in seconds. The default FlashFrequency of 2 gives 0.5, so the
        // background toggles every half second. A frequency of 0 gives float infinity, and the
        // background never toggles.
        span = 1 / FlashFrequency;

        var locale = GameServices.Get<LocalizationService>();
       

        locale.Register(this);

        Enable(false);
    }



    void Update()
    {
        if (Flash)
        {
            time += Time.deltaTime;
            if (time >= span)
            {
                onOff = !onOff;
                Background.SetActive(onOff);
                time = 0;
            }
        }
    }
    #endregion

    #region ILocalizable implementation
    public void OnLocaleChanged()
    {
        Text.text = GameServices.Get<LocalizationService>().GetString("cloudSaving");
    }

    #endregion

    public void Enable(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
