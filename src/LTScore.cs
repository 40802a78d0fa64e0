/*
 * Tracks a level's spread totals and deliciousness, and turns times and criteria into grades.
 * Cheese Hunt scores come from time against the level's par, and the other modes count how many
 * criteria were met.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenriVik;

public class LTScore
{
  public float Deliciousness
  {
    // Zero when there is no bread health or the bread is inactive; otherwise jam-and-butter
    // deliciousness plus what AddDeliciousness has added.
    get { return (GameManager.Instance.breadHealth != null && GameManager.Instance.breadHealth.gameObject.activeInHierarchy) ? GameManager.Instance.breadHealth.DeliciousnessFromJamAndButter + _spreadsAndStickiesDeliciousness : 0; }
  }
  
  private float _spreadsAndStickiesDeliciousness = 0;
  /// <summary>
  /// Running total for each spread; a key is created at 0 the first time UpdateSpreads sees that
  /// spread.
  /// </summary>
  private readonly Dictionary<Spread, float> _spreads = new Dictionary<Spread, float>();
  
  public float CalculateFinalCheeseHuntScore()
  {
    LTGame _game = LTGame.Instance;
    PlaySession session = _game.Session;
    LevelSession level = session.Level;
    LTVenue venue = level.LTVenue;
    
    return CalculateCheeseHuntScore(venue, GameManager.Instance.gameTimer);
  }

  public static float CalculateCheeseHuntScore(LTVenue venue, float time) {
    LTGame _game = LTGame.Instance;
    LevelAsset level = _game.Levels.Current;
    float parTime = level.ScoreParTimeInSeconds;
    float timeDifference = time - parTime;
    // This works out to 1200 × par / time. For par 60 s and time 90 s, the difference is 30 and
    // 1200 × 60/90 = 800, grade B; finishing exactly on par gives 1200, APlusPlus. A time of 0
    // with a positive par divides by zero and gives infinity.
    return 1200 * (parTime / (parTime + timeDifference));
  }
  
  public static EGrades GetGradeFromScore(float score) {
    // Thresholds are inclusive, so a score of exactly 1000 is an A.
    if(score >= 1200) {
      return EGrades.APlusPlus;
    } else if(score >= 1000) {
      return EGrades.A;
    } else if(score >= 800) {
      return EGrades.B;
    } else if(score >= 500) {
      return EGrades.C;
    } else if(score >= 200) {
      return EGrades.D;
    } else {
      return EGrades.E;
    }
  }
  
  public static EGrades GetCheeseGradeFromTime(float time, LTVenue venue) {
    // The cheese thresholds are exclusive upper bounds, so a time exactly at CheeseA counts as a
    // B.
    CheeseLevelAsset asset = (CheeseLevelAsset)LTGame.Instance.GameModes[LTGameMode.CheeseHunt, venue];
    
    if(time < asset.CheeseAPlusPlus) {
      return EGrades.APlusPlus;
    } else if(time < asset.CheeseA) {
      return EGrades.A;
    } else if(time < asset.CheeseB) {
      return EGrades.B;
    } else if(time < asset.CheeseC) {
      return EGrades.C;
    } else if(time < asset.CheeseD) {
      return EGrades.D;
    } else {
      return EGrades.E;
    }
  }

  public static EGrades GetZeroGravityGrade(LTVenue venue, float time, int edibility, int toastQuality, float fuel)
  {
    // The grade starts at E's numeric value and drops by one for each criterion met, so meeting
    // all five gives (int)E − 5.
    int score = (int)EGrades.E;
    var asset = (ZeroGravityModeLevelAsset)LTGame.Instance.GameModes[LTGameMode.ZeroGravity, venue];

    if (asset.BeatEasyParTime(time))
      score--;
    if (asset.BeatEdibilityThreshold(edibility))
      score--;
    if (asset.BeatToastQualityThreshold(toastQuality))
      score--;
    if (asset.BeatFuelThreshold(fuel))
      score--;
    if (asset.BeatParTime(time))
      score--;

    return (EGrades)score;
  }

  public static EGrades CalculateStoryGrade(LTVenue venue, float gameTimer, int edibility, int toastQuality, bool neverLostGrip, bool invincibilityCheat)
  {
    // The invincibility cheat always gives the lowest grade, whatever else was achieved.
    if (invincibilityCheat)
      return EGrades.E;
    
    int score = (int)EGrades.E;
    
    var asset = (StoryLevelAsset)LTGame.Instance.GameModes[LTGameMode.Story, venue];
    
    if(asset.BeatEasyParTime(gameTimer))
      score--;
    if(asset.BeatEdibilityThreshold(edibility))
      score--;
    if(asset.BeatToastQualityThreshold(toastQuality))
      score--;
    if(asset.BeatEasyEdibilityThreshold(edibility))
      score--;
    if(asset.BeatParTime(gameTimer))
      score--;

    return (EGrades)score;
  }

  public static EGrades CalculateTf2Grade(LTVenue venue, float gameTimer, int edibility, bool noMinesDetonated, bool teleportedBread, bool neverLostGrip, bool invincibilityCheat)
  {
    if (invincibilityCheat)
      return EGrades.E;
    
    int score = (int)EGrades.E;
    
    // Uses the PointToPoint asset, and three of its five steps come straight from the flags the
    // caller passes in.
    var asset = (PointToPointModeLevelAsset)LTGame.Instance.GameModes[LTGameMode.PointToPoint, venue];
    
    if(asset.BeatParTime(gameTimer))
      score--;
    if(asset.BeatEdibilityThreshold(edibility))
      score--;
    if(noMinesDetonated)
      score--;
    if(teleportedBread)
      score--;
    if(neverLostGrip)
      score--;

    return (EGrades)score;
  }
  
  private void AddSpread(Spread spreadName) {
    _spreads.Add(spreadName, 0.0f);
  }
  
  public void UpdateSpreads(Spread spreadName, float scoreValue) {
    if (!_spreads.ContainsKey(spreadName)) {
      AddSpread(spreadName);
    }
    // Each amount goes into both the spread's own total and the overall deliciousness.
    _spreads[spreadName] += scoreValue;
    AddDeliciousness(scoreValue);
  }
  
  public float GetSpreadAmount(Spread spread) {
    // A spread that was never updated reads as 0 and is not added to the dictionary.
    return !_spreads.ContainsKey(spread) ? 0.0f : _spreads[spread];
  }
  
  public void AddDeliciousness(float value)
  {
    _spreadsAndStickiesDeliciousness += value;
  }
}
