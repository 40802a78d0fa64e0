/*
 * Shows the score as a row of RampageScoreDigit children gathered from the layout group at Awake.
 * Setting Score splits the value into decimal digits. Each digit object in order is either given a
 * digit and revealed, or concealed when the number has fewer digits. Update pushes the main and
 * fade colours to every digit each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ZenriVik
{
public class RampageScoreUI : MonoBehaviour
{
    [ExposedMethodAttribute("OnScoreSet")]
    public string TestSetScore = "Set Score";

    public CameraShake Shake;

    [SerializeField]
    public Color _mainColor = new Color(1, 1, 1, 1);

    public Color MainColor {
        get{ return _mainColor;}
        set {
            _mainColor = value;
            foreach (var item in m_digits) {
                item.MainColor = _mainColor;
            }
        }
    }

    public Color FadeBaseColor = new Color(1, 1, 1, 1);

    [SerializeField]
    private HorizontalLayoutGroup _layoutGroup;

    private int m_score;
    public int Score {
        get { return m_score; }
        set {
            m_score = value;
            OnScoreSet(value);
        }    
    }
    private RampageScoreDigit[] m_digits;

    private void OnScoreSet(long value)
    {
        // E.g. 407 gives 4, 0, 7, so three digit objects show and the rest are concealed; digits
        // beyond the number of objects are dropped.
        var digits = digitArr(value);

        for (int i = 0; i < m_digits.Length; i++)
        {
            if (i < digits.Count)
            {
                var digit = m_digits[i];
                // A digit object only starts its drop animation when its own value changes, so
                // going from 407 to 417 animates just the middle digit.
                digit.Value = digits[i];
                digit.Reveal();
            }
            else
            {
                m_digits[i].Conceal();
            }
        }
    }


    /// <summary>
    /// Splits a number into decimal digits, most significant first; 0 yields a single 0, and a
    /// negative input yields negative digits.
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
            
            List<int> digits = new List<int>();
            for (; n != 0; n /= 10)
                digits.Add((int)(n % 10));
            digits.Reverse();
            return digits;
        }
       
    }

    private void Update()
    {
       foreach (var digit in m_digits) {
                digit.MainColor = MainColor;
                digit.FadeBaseColor = FadeBaseColor;
        }
      
    }

    private void Awake()
    {
        // Includes inactive children so concealed digits are found; hierarchy order decides which
        // object shows which position.
        m_digits = _layoutGroup.GetComponentsInChildren<RampageScoreDigit>(true);
    }

}
}
