/*
 * Lays out the multiplier as a row of RampageMultiplierDigit children found under the layout group
 * at Awake. Setting Score formats the value with group separators and gives each digit object one
 * character in order. It reveals as many objects as the string needs and conceals the rest. Update
 * repaints each front text in the main colour and eases the backdrop width toward a target sized
 * for the shown characters, with a minimum digit count.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections.Generic;

public class RampageMultiplyUI : MonoBehaviour
{
    public CameraShake Shake;
    public Image Backdrop;

    [ExposedMethodAttribute("OnScoreSet")]
    public string TestSetScore = "Set Score";

    [SerializeField]
    public Color _mainColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// The setter recolours existing digits at once, and Update reapplies the colour every frame as
    /// well.
    /// </summary>
    public Color MainColor {
        get{ return _mainColor;}
        set {
            _mainColor = value;
            foreach (var item in m_digits) {
                item.FrontText.Color = _mainColor;
            }
        }
    }

    public Color FadeBaseColor = new Color(1, 1, 1, 1);

    public float BackdropStretchSpeed = 5f;
    public float MinBackdropMargin = 10f;
    public float BackdropDigitWidth = 20f;
    public int MinBackdropDigits = 3;


    [SerializeField]
    private HorizontalLayoutGroup _layoutGroup;

    private float m_backdropScale;
    private int m_score;
    public int Score {
        get { return m_score; }
        set {
            m_score = value;
            OnScoreSet(value);
        }    
    }
    private RampageMultiplierDigit[] m_digits;
    private int m_digitCount;

    public void OnScoreSet(int value)
    {
        m_digitCount = 0;
        // "N0" inserts the current culture's group separator, so 12345 can become "12,345". Each
        // separator takes a digit slot, and characters beyond the number of digit objects are not
        // shown.
        var digitString = value.ToString("N0");
        for (int i = 0; i < m_digits.Length; i++)
        {
            if (i < digitString.Length)
            {
                var digit = m_digits[i];
                digit.Value = digitString[i];
                digit.Reveal();
                // Counts the shown characters so Update can size the backdrop.
                m_digitCount++;
            }
            else
            {
                m_digits[i].Conceal();
            }
        }
    }

    /// <summary>
    /// Splits a number into decimal digits, most significant first: 307 gives 3, 0, 7, and 0 gives
    /// a single 0. A negative input yields negative digits, because % keeps the sign.
    /// </summary>
    public static List<int> digitArr(long n )
    {
        if (n == 0)
        {
            List<int> answer = new List<int>();
            answer.Add(0);
            return answer;
        }
        else
        {
            
            List<int> num_arr = new List<int>();
            for (; n != 0; n /= 10)
                num_arr.Add((int)(n % 10));
            num_arr.Reverse();
            return num_arr;
        }
       
    }

    private void Update()
    {
       foreach (var digit in m_digits) {
                UITextUnlocalized text = digit.FrontText;
                text.Color = _mainColor;
        }

        // Backdrop
        {
            int backdropDigits = Math.Max(m_digitCount, MinBackdropDigits);
            // E.g. a margin of 10, a digit width of 20 and two characters raised to the minimum of
            // 3 give 2*10 + 3*20 = 80.
            float targetWidth = 2 * MinBackdropMargin + backdropDigits * BackdropDigitWidth;
            Rect backdropSize = Backdrop.rectTransform.rect;
            // Moves the width a fraction deltaTime*BackdropStretchSpeed of the gap each frame
            // instead of snapping to the target.
            backdropSize.width = Mathf.Lerp(Backdrop.rectTransform.rect.width, targetWidth, Time.deltaTime * BackdropStretchSpeed);
            Backdrop.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, backdropSize.width);
        }
    }

    private void Awake()
    {
        // Includes inactive children so concealed digits are still found; hierarchy order decides
        // which object shows which character.
        m_digits = _layoutGroup.GetComponentsInChildren<RampageMultiplierDigit>(true);
    }
}
