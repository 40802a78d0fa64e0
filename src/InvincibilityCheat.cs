/*
 * Tracks repeated losses on the same venue in bounce-lab and point-to-point modes through static
 * state, and each pickup instance checks that state when it starts. It removes itself unless the
 * current venue has been lost at least twice in a row. Otherwise it waits for the bread to enter
 * its trigger, notifies the bread, swaps its particle effect for another object and destroys
 * itself. OnLevelLost and OnLevelWon must be called from outside to keep the count current.
 */
using ZenriVik;
public class InvincibilityCheat : UnityEngine.MonoBehaviour {
    /// <summary>
    /// A venue must have been lost this many times in a row before the pickup stays in the level.
    /// </summary>
    private const uint NumberOfLossesRequiredForInvincibilityCheat = 2;
    /// <summary>
    /// Static, so the venue and count survive level reloads and are shared by every instance.
    /// </summary>
    private static LTVenue? _lastVenueLost = null;
    private static uint _timesLastVenueLost = 0;

    /// <summary>
    /// Methods for changing state of <see cref="LTVenue"/> <see cref="_lastVenueLost"/> and <see cref="_timesLastVenueLost"/>
    /// </summary>
    public static void OnLevelLost()
    {
        Level level = ZenriVik.LTGame.Instance.CurrentLevel;

        // We only care about lost games on target-practice, or "point-to-point" modes 
        if (level.GameMode != LTGameMode.BounceLab && level.GameMode != LTGameMode.PointToPoint)
            return;


        LTVenue venue = level.Venue;

        // A loss on a different venue restarts the count at 1; e.g. losing venue A twice and then
        // B once leaves B with a count of 1.
        if (!_lastVenueLost.HasValue || venue != _lastVenueLost.Value)
        {
            _lastVenueLost = venue;
            _timesLastVenueLost = 1;
        }
        else
            _timesLastVenueLost++;
    }

    public static void OnLevelWon()
    {
        // Only the count is cleared and the venue is kept, so the next loss on that venue counts
        // up from zero to 1.
        _timesLastVenueLost = 0;
    }

    [UnityEngine.SerializeField]
    private UnityEngine.ParticleSystem _toStop;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _toTurnOn;

    protected void Start()
    {
        StartCoroutine(CheckDestruction());
    }
    private System.Collections.IEnumerator CheckDestruction()
    {
        // Setup boilerplate
        ZenriVik.LTGame lt = ZenriVik.LTGame.Instance;
        // Waits frame by frame for the game instance and then its current level, since Start can
        // run before either exists.
        while (lt == null)
        {
            yield return null;
            lt = ZenriVik.LTGame.Instance;
        }
        Level level = lt.CurrentLevel;
        while (level == null)
        {
            yield return null;
            level = lt.CurrentLevel;
        }

        // Check venue
        LTVenue venue = level.Venue;
        // The pickup is kept only when the stored venue matches and its count has reached the
        // threshold; with no recorded loss, a different venue, or a single loss, it removes
        // itself.
        if (!_lastVenueLost.HasValue || (venue != _lastVenueLost.Value || _timesLastVenueLost < NumberOfLossesRequiredForInvincibilityCheat))
        {
            UnityEngine.Object.Destroy(gameObject);
            _toStop.enableEmission = false;
							_toStop.gameObject.SetActive(false);
        }
    }


    protected virtual void OnHitByBread()
    {
        BreadControl bread = ZenriVik.LTGame.Instance.Bread;
        // Nothing happens when no bread is in play.
        if (bread != null)
        {
            bread.OnTouchedInvincibilityCheat();
            _toStop.enableEmission = false;
				_toStop.gameObject.SetActive(false);
            _toTurnOn.SetActive(true);
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    protected void OnTriggerEnter(UnityEngine.Collider other)
    {
        // Only colliders on the layer named "Toast" count as the bread reaching the pickup.
        if (other.gameObject.layer == UnityEngine.LayerMask.NameToLayer("Toast"))
            OnHitByBread();
    }
}
