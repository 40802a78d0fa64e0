/*
 * Paints per-vertex colour channels on a bread mesh, one channel per Type (red for Jam, green for
 * Butter, blue for Burn), and derives coverage, deliciousness and burn damage from them. Start
 * sorts the mesh vertices into sixteen sections by position, builds the all lookup in BreadSection
 * order, then calls ResetColors to zero the colours and fill the coverage and toast dictionaries.
 * Each Burn call raises one channel on low vertices of a section, recomputes averaged coverage for
 * both halves and, for burning, records the source, lowers edibility past a threshold and may play
 * a sound. ResetColors must run before Burn or GetToastStateForSection, which read its array and
 * dictionaries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class DynamicBreadTexture : MonoBehaviour {
	public enum BreadSection
	{
		TBL = 0,
		TLL = 1,
		TUL = 2,
		TTL = 3,
		TBR = 4,
		TLR = 5,
		TUR = 6,
		TTR = 7,
		BBL = 8,
		BLL = 9,
		BUL = 10,
		BTL = 11,
		BBR = 12,
		BLR = 13,
		BUR = 14,
		BTR = 15
	}

	public enum BreadSectionBasic
	{
		BL = 0,
		LL = 1,
		UL = 2,
		TL = 3,
		BR = 4,
		LR = 5,
		UR = 6,
		TR = 7
	}

	/// <summary>
	/// Each value is also the Color channel index written by Burn: 0 is red, 1 is green, 2 is blue.
	/// </summary>
	public enum Type : int
	{
		Jam,
		Butter,
		Burn
	}

	/// <summary>
	/// Mean burn level of a section above which further burning reduces edibility.
	/// </summary>
	public const float HurtThreshold = 0.8f;
	public const float JamDeliciousness = 500f;
	public const float ButterDeliciousness = 300f;
	public Mesh mesh;
	public BreadHealth breadHealth;

	public int[] tbl;
	public int[] tll;
	public int[] tul;
	public int[] ttl;
	public int[] tbr;
	public int[] tlr;
	public int[] tur;
	public int[] ttr;
	public int[] bbl;
	public int[] bll;
	public int[] bul;
	public int[] btl;
	public int[] bbr;
	public int[] blr;
	public int[] bur;
	public int[] btr;
	/// <summary>
	/// Indexed by (int)BreadSection, so its order must match the BreadSection values.
	/// </summary>
	public int[][] all;

	private Color[] vertColors;
	public float edibilityDamagePerVertex;
    public float burnRateModifier;

    private readonly Dictionary<Type, float> _topCoverages = new Dictionary<Type, float>();
    /// <summary>
    /// The Count guard only returns 0 before ResetColors has run; afterwards every Type has an
    /// entry.
    /// </summary>
    public float jamPercentTop { get { return _topCoverages.Count > 0 ? _topCoverages[Type.Jam] : 0f; } }

    private readonly Dictionary<Type, float> _bottomCoverages = new Dictionary<Type, float>();
    public float jamPercentBottom { get { return _bottomCoverages.Count > 0 ? _bottomCoverages[Type.Jam] : 0f; } }
    public float butterPercentTop { get { return _topCoverages.Count > 0 ? _topCoverages[Type.Butter] : 0f; } }
    public float butterPercentBottom { get { return _bottomCoverages.Count > 0 ? _bottomCoverages[Type.Butter] : 0f; } }

    /// <summary>
    /// Averages the top and bottom fractions and weights them, so the maximum is 800. For example,
    /// jam 1 on top and 0 below gives 250, and butter 0.5 on both gives 150, for a total of 400.
    /// </summary>
    public float DeliciousnessFromJamAndButter
    {
        get
        {
            return 
                (JamDeliciousness*(jamPercentTop + jamPercentBottom)/2f) 
                + 
                (ButterDeliciousness*(butterPercentBottom + butterPercentTop)/2f);
        }
    }

    private int topVertCount;
    private int bottomVertCount;

    private readonly Dictionary<BreadSection, float> _toastingStatePerSection = new Dictionary<BreadSection, float>();
    
    /// <summary>
    /// Holds one id per distinct burner, so repeated burns from the same source count once.
    /// </summary>
    private readonly HashSet<string> _burnSources = new HashSet<string>();
    public int NumberOfBurnersUsed { get { return _burnSources.Count; } }


    public void Start () 
	{
		// The vertex arrays must exist before all is built from them.
		GetVertexIndices ();
		all = new int[][] {tbl, tll, tul, ttl, tbr, tlr, tur, ttr, bbl, bll, bul, btl, bbr, blr, bur, btr};
		ResetColors();
	}

	public void ResetColors()
	{
		// Reallocates only when there is no array yet or the mesh's vertex count has changed.
		if (vertColors == null || vertColors.Length != mesh.vertexCount)
		{
			vertColors = new Color[mesh.vertexCount];
			vertColors.Initialize();
		}
		for(int i = 0; i < vertColors.Length; i++)
		{
			// Black has zero red, green and blue, so every coverage channel starts empty.
			vertColors[i] = Color.black;
		}
		mesh.colors = vertColors;

        // These loops cast 0..n-1 to the enums, which relies on their values being contiguous from
        // zero.
        var numTypes = Enum.GetNames(typeof(Type)).Length;
        for (var i = 0; i < numTypes; i++)
        {
            _bottomCoverages[(Type)i] = _topCoverages[(Type)i] = 0f;
        }

        var numSections = Enum.GetNames(typeof(BreadSection)).Length;
        for (var i = 0; i < numSections; i++)
        {
            _toastingStatePerSection[(BreadSection)i] = 0f;
        }
	}

    /// <summary>
    /// Throws for a missing key if ResetColors has not filled the dictionary yet.
    /// </summary>
    public float GetToastStateForSection(BreadSection section)
    {
        return _toastingStatePerSection[section];
    }

    public void Burn(BreadSection section, float burnAmount, BreadTextureEffector textureEffector)
	{
        var burnRate = textureEffector.burnRate;
        var type = textureEffector.type;
        // This local shadows the tbl field and holds the indices of the requested section.
        var tbl = all [(int)section];
		int channel = (int)type;
        // The step scales with the section's vertex count, so bigger sections gain the same total
        // per step.
        float actualValue = burnRate * tbl.Length * burnRateModifier;
		var lowestPossiblePixels = new List<int>(tbl.Length);
        // Runs ceil(burnAmount) times for positive values; for example, 2.5 gives three passes.
        for (int i = 0; i < burnAmount; i++)
		{
            lowestPossiblePixels.Clear();

            if (tbl.Length == 0) continue;

            var lowestVert = vertColors[tbl[0]][channel];
            for (var j = 1; j < tbl.Length; j++)
            {
                lowestVert = Mathf.Min(vertColors[tbl[j]][channel], lowestVert);
            }

            int randomPixel;

			// The chosen vertex is picked among those within 0.18 of the section's lowest value
			// that are still below 0.7. That list is never empty, because the lowest vertex itself
			// qualifies. Once every vertex is at 0.7 or more, any vertex may be chosen.
			if (lowestVert < 0.7f) 
			{
                for(int j = 0; j < tbl.Length; j++)
                {
                    var burntAmount = vertColors[tbl[j]][channel];
                    if (burntAmount < lowestVert + 0.18f && burntAmount < 0.7f)
                    {
                        lowestPossiblePixels.Add(tbl[j]);
                    }
                }
                randomPixel = lowestPossiblePixels[UnityEngine.Random.Range(0, lowestPossiblePixels.Count)];
			} 
			else 
			{
                randomPixel = tbl[UnityEngine.Random.Range(0, tbl.Length)];
			}
			vertColors[randomPixel][channel] = Mathf.Clamp01(vertColors[randomPixel][channel] + actualValue);
		}

        // Coverage is the mean channel value over each half's vertices, summed across all sections
        // and not just the burned one.
        var sectionCount = Enum.GetNames(typeof(BreadSection)).Length;
        var toppers = 0f;
        var bottoms = 0f;
        for (var i = 0; i < sectionCount; i++)
        {
            var topSection = (BreadSection)i;
            var thePercent = all[i].Sum(v => vertColors[v][channel]);
            if (IsTopSection(topSection)) toppers += thePercent;
            else bottoms += thePercent;
        }

        _topCoverages[type] = Mathf.Clamp01(toppers/topVertCount);
        _bottomCoverages[type] = Mathf.Clamp01(bottoms/bottomVertCount);


        if (type == Type.Burn)
        {
            // burner achievement
            var id = textureEffector.IdForToastFromTwoDifferentBurnersAchievement;
            if (string.IsNullOrEmpty(id)) id = textureEffector.gameObject.LongName();
            if (!_burnSources.Contains(id)) _burnSources.Add(id);

            // sounds and health
            var previousFill = breadHealth.HasMinimumCoverageToFinishLevel;
            var previousToast = _toastingStatePerSection[section];
            // The mean blue value of this section, in the range 0 to 1.
            var newToast = tbl.Sum(v => vertColors[v][channel]) / tbl.Length;

            if (newToast > HurtThreshold && breadHealth.edibility.Percent > 0.0f)
            {
                // Each of the 16 sections is worth 6.25 of 100 edibility, and a rise of 0.2 above
                // the threshold costs one share. For example, going from 0.7 to 0.9 gives 0.1 /
                // 0.2 = 0.5, which subtracts 3.125. The 0.01 floor keeps edibility from reaching
                // zero by this path.
                var sections = (float) Enum.GetNames(typeof (BreadSection)).Length;
                var damagePerSection = 100f/sections;
                var amountBurnedOfPossibleSection = (newToast - Math.Max(HurtThreshold, previousToast));
                var numberOfVertices = amountBurnedOfPossibleSection/0.19999999f;
                breadHealth.edibility.Percent = Mathf.Max(0.01f, breadHealth.edibility.Percent - (numberOfVertices*damagePerSection));
            }

            // Toast state is stored only for burning; jam and butter never change it.
            _toastingStatePerSection[section] = newToast;
            if (!previousFill && breadHealth.HasMinimumCoverageToFinishLevel)
            {
                AudioService.PlayUISound("ReachedMinimumCoverage");
            }
        }

        mesh.colors = vertColors;

        // Passing false keeps the mesh readable, so later calls can keep writing colours.
        mesh.UploadMeshData(false);
	}

    /// <summary>
    /// Applies the burn to the first-half and second-half section at the same position. Each inner
    /// call recomputes coverage and may apply damage. The default branch covers UR.
    /// </summary>
    public void Burn(BreadSectionBasic section, float burnAmount, BreadTextureEffector textureEffector)
    {
        switch (section)
        {
            case BreadSectionBasic.BL:
                Burn(BreadSection.TBL, burnAmount, textureEffector);
                Burn(BreadSection.BBL, burnAmount, textureEffector);
                break;
            case BreadSectionBasic.BR:
                Burn(BreadSection.TBR, burnAmount, textureEffector);
                Burn(BreadSection.BBR, burnAmount, textureEffector);
                break;
            case BreadSectionBasic.LL:
                Burn(BreadSection.TLL, burnAmount, textureEffector);
                Burn(BreadSection.BLL, burnAmount, textureEffector);
                break;
            case BreadSectionBasic.LR:
                Burn(BreadSection.TLR, burnAmount, textureEffector);
                Burn(BreadSection.BLR, burnAmount, textureEffector);
                break;
            case BreadSectionBasic.TL:
                Burn(BreadSection.TTL, burnAmount, textureEffector);
                Burn(BreadSection.BTL, burnAmount, textureEffector);
                break;
            case BreadSectionBasic.TR:
                Burn(BreadSection.TTR, burnAmount, textureEffector);
                Burn(BreadSection.BTR, burnAmount, textureEffector);
                break;
            case BreadSectionBasic.UL:
                Burn(BreadSection.TUL, burnAmount, textureEffector);
                Burn(BreadSection.BUL, burnAmount, textureEffector);
                break;
            default:
                Burn(BreadSection.TUR, burnAmount, textureEffector);
                Burn(BreadSection.BUR, burnAmount, textureEffector);
                break;
        }
    }

    /// <summary>
    /// True for the first eight BreadSection values, whose vertices are counted in topVertCount.
    /// </summary>
    public static bool IsTopSection(BreadSection section)
    {
        return (int)section < 8;
    }

	public void GetVertexIndices()
	{
		int i;
		var vertBuckets = new List<int>[]
		{
			new List<int>(), new List<int>(), new List<int>(), new List<int>(),
			new List<int>(), new List<int>(), new List<int>(), new List<int>(),
			new List<int>(), new List<int>(), new List<int>(), new List<int>(),
			new List<int>(), new List<int>(), new List<int>(), new List<int>()
		};

		for(i = 0; i < mesh.vertexCount; i++)
		{
			// Vertices with y above 0 land in buckets 8 to 15, those with z below 0 are offset by
			// 4, and x picks 0 to 3 using the cut-offs -0.35, 0 and 0.3. For example, (-0.5, 0.1,
			// -0.2) gives 0 + 4 + 8 = 12, which is bbr.
			bool isTop = mesh.vertices[i].y > 0;
			bool isFront = mesh.vertices[i].z < 0;
			int horizontal = 3;
			if(mesh.vertices[i].x < -0.35f)
				horizontal = 0; // bl
			else if(mesh.vertices[i].x < 0f)
				horizontal = 1; // ll
			else if(mesh.vertices[i].x < 0.3f)
				horizontal = 2; // ul
			int bucket = horizontal + (isFront?4:0) + (isTop?8:0);
			vertBuckets[bucket].Add(i);
		}

		tbl = vertBuckets[0].ToArray();
		tll = vertBuckets[1].ToArray();
		tul = vertBuckets[2].ToArray();
		ttl = vertBuckets[3].ToArray();
		tbr = vertBuckets[4].ToArray();
		tlr = vertBuckets[5].ToArray();
		tur = vertBuckets[6].ToArray();
		ttr = vertBuckets[7].ToArray();
		bbl = vertBuckets[8].ToArray();
		bll = vertBuckets[9].ToArray();
		bul = vertBuckets[10].ToArray();
		btl = vertBuckets[11].ToArray();
		bbr = vertBuckets[12].ToArray();
		blr = vertBuckets[13].ToArray();
		bur = vertBuckets[14].ToArray();
		btr = vertBuckets[15].ToArray();

	    // These counts are the divisors for top and bottom coverage in Burn.
	    topVertCount = tbl.Length + tll.Length + tul.Length + ttl.Length + 
                  tbr.Length + tlr.Length + tur.Length + ttr.Length;
	    bottomVertCount = bbl.Length + bll.Length + bul.Length + btl.Length +
	                      bbr.Length + blr.Length + bur.Length + btr.Length;
	}

	/// <summary>
	/// Sets only the toast state, spread evenly across sections; for example, a value of 8 gives
	/// 0.5 each. The colours and coverage dictionaries are left unchanged.
	/// </summary>
	public void SetCoverage(float value)
	{
        var numberOfSections = Enum.GetNames(typeof(BreadSection)).Length;
		var newValue = value/numberOfSections;
		for(int i = 0; i < numberOfSections; i++)
		{
		    _toastingStatePerSection[(BreadSection)i] = newValue;
		}
	}
}
