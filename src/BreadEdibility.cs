/*
 * Keeps the bread's edibility as a percentage clamped to 0–100, starting at 100. Each set that
 * actually changes the clamped value raises Decreased or Increaded. While invincible, either
 * through the god-mode console flag or the touched cheat, sets are ignored entirely and no event
 * fires. The implicit float conversion lets callers do arithmetic on the percentage directly.
 */
using System;
using ZenriVik;

[Serializable]
public class BreadEdibility
{
    public event Action<BreadEdibility> Increaded;
    public event Action<BreadEdibility> Decreased;

    private float m_percent = 100;

    private bool _hasInvincibility;
    public void OnTouchedInvincibilityCheat()
    {
        _hasInvincibility = true;
    }

    public float Percent
    {
        get
        {
            return m_percent;
        }

        set
        {
            if (!IsInvincible)
            {
                var previousPercent = m_percent;
                // Clamping happens before the comparison, so setting 150 while at 100 changes
                // nothing and raises no event.
                m_percent = UnityEngine.Mathf.Clamp(value, 0, 100);
                
                if (m_percent < previousPercent)
                {
                    if (Decreased != null)
                    {
                        Decreased(this);
                    }
                }
                else if (m_percent > previousPercent)
                {
                    if (Increaded != null)
                    {
                        Increaded(this);
                    }
                }
            }
        }
    }

    public bool IsInvincible
    {
        get { return GodModeConsoleCommand.IsInGodMode || _hasInvincibility; }

        set { _hasInvincibility = value; }
    }

    public override string ToString()
    {
        return m_percent.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads Percent, so a null value throws rather than converting.
    /// </summary>
    public static implicit operator float(BreadEdibility value)
    {
        return value.Percent;
    }
}
