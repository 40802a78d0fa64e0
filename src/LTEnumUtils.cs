/*
 * Static enum helpers: parsing by name, listing all values of an enum, and mapping each scored
 * game mode to its achievement. The three mapping methods cover the same five modes and throw for
 * any other mode.
 */
using System.Collections.Generic;
using System;
using Org.BouncyCastle.Security;

public static class LTEnumUtils {
  public static T ParseEnum<T> (string name) where T : struct, IConvertible {
    // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a member.
    return (T)Enum.Parse(typeof(T), name);
  }

  /// <summary>
  /// A List with an array-style Length alias, so callers can use it where they would use an array.
  /// </summary>
  public class ListArray<T> : List<T>
  {
    public int Length
    {
      get { return this.Count; }
    }
  }

  public static ListArray<T> GetEnumList<T>() where T : struct, IConvertible {
    var enumType = typeof(T);

    // The constraint also accepts non-enum structs such as int; for those the method returns null
    // instead of throwing.
    if (enumType.IsEnum) {
      ListArray<T> mlist = new ListArray<T>();
      // Enum.GetValues lists values in order of their underlying numbers, so the list follows that
      // order and not the declaration order.
      Array enumArray = Enum.GetValues(enumType);

      foreach (object element in enumArray) {
        mlist.Add((T)element);
      }
      
      return mlist;
    } else {
      return null;
    }
  }
  
  public static LTAchievements GetAPlusPlusOneLevelAchievementFor(LTGameMode mode) {
    switch(mode) {
    case LTGameMode.Story:
      return LTAchievements.APPOneStoryLevel;
    case LTGameMode.CheeseHunt:
      return LTAchievements.APPOneCheeseHuntLevel;
    case LTGameMode.Demolish:
      return LTAchievements.APPOneDemolishLevel;
    case LTGameMode.Circuit:
      return LTAchievements.APPOneCircuitLevel;
    case LTGameMode.ZeroGravity:
      return LTAchievements.APPOneZeroGravityLevel;
    default:
      // Modes such as FreeRoam or PointToPoint have no entry and end up here.
      throw new InvalidParameterException("No APPOneLevel achievement for mode \"" + mode + "\"");
    }
  }
  
  public static LTAchievements GetCompleteAllLevelsAchievementFor(LTGameMode mode) {
    switch(mode) {
    case LTGameMode.Story:
      return LTAchievements.CompleteAllStoryLevels;
    case LTGameMode.CheeseHunt:
      return LTAchievements.CompleteAllCheeseHuntLevels;
    case LTGameMode.Demolish:
      return LTAchievements.CompleteAllDemolishLevels;
    case LTGameMode.Circuit:
      return LTAchievements.CompleteAllCircuitLevels;
    case LTGameMode.ZeroGravity:
      return LTAchievements.CompleteAllZeroGravityLevels;
    default:
      throw new InvalidParameterException("No CompleteAllLevels achievement for mode \"" + mode + "\"");
    }
  }
  
  public static LTAchievements GetAPlusPlusAllLevelsAchievementFor(LTGameMode mode) {
    switch(mode) {
    case LTGameMode.Story:
      return LTAchievements.APPAllStoryLevels;
    case LTGameMode.CheeseHunt:
      return LTAchievements.APPAllCheeseHuntLevels;
    case LTGameMode.Demolish:
      return LTAchievements.APPAllDemolishLevels;
    case LTGameMode.Circuit:
      return LTAchievements.APPAllCircuitLevels;
    case LTGameMode.ZeroGravity:
      return LTAchievements.APPAllZeroGravityLevels;
    default:
      throw new InvalidParameterException("No APPAllLevels achievement for mode \"" + mode + "\"");
    }
  }
}
