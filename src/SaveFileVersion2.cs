/*
 * Version-2 save data: best grade per level plus the stats recorded with that grade and a separate
 * fastest time. The data is serialized to JSON through SerializingSkeleton. Loading repairs the
 * data: missing dictionaries become empty, missing per-level stats are filled with defaults, and
 * unreadable grades become E. A version-1 file upgrades by gaining those defaults, and
 * ConvertToCurrentVersion hands this data to SaveFileVersion3.
 */
using System.Security.Permissions;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using ZenriVik.LTLevelPacks;

public class SaveFileVersion2 : ConvertableSaveFile
{
	public readonly Dictionary<string, int> BestGrades;
	
	/// <summary>
	/// Edibility, deliciousness and time recorded in the run that set the current best grade, not
	/// separate bests.
	/// </summary>
	public readonly Dictionary<string, float> BestGradesEdibility;
	
	public readonly Dictionary<string, float> BestGradesDeliciousness;
	
	public readonly Dictionary<string, float> BestGradesTime;
	
	/// <summary>
	/// Fastest time per level; -1 marks a level with no time recorded yet.
	/// </summary>
	public readonly Dictionary<string, float> BestTimes;

	public SaveFileVersion2()
	{
		BestGrades = new Dictionary<string, int>();
		BestGradesEdibility = new Dictionary<string, float>();
		BestGradesDeliciousness = new Dictionary<string, float>();
		BestGradesTime = new Dictionary<string, float>();
		BestTimes = new Dictionary<string, float>();
	}
	
	public SaveFileVersion2( string saveString )
	{
		SerializingSkeleton skeleton = Newtonsoft.Json.JsonConvert.DeserializeObject<SerializingSkeleton>( saveString );
		BestGrades = skeleton.BestGrades;
		BestGradesEdibility = skeleton.BestGradesEdibility;
		BestGradesDeliciousness = skeleton.BestGradesDeliciousness;
		BestGradesTime = skeleton.BestGradesTime;
		BestTimes = skeleton.BestTimes;
		
		// A JSON field that is missing from the save string leaves its skeleton dictionary null,
		// so each one is replaced by an empty dictionary here.
		if( BestGrades == null)
		{
			Debug.LogWarning("SaveFile: Best Grades is null");
			BestGrades = new Dictionary<string, int>();
		}
		
		if( BestGradesEdibility == null )
		{
			Debug.LogWarning("SaveFile: Best Grades Edibility is null");
			BestGradesEdibility = new Dictionary<string, float>();
		}
		
		if( BestGradesDeliciousness == null )
		{
			Debug.LogWarning("SaveFile: Best Grades Deliciousness is null");
			BestGradesDeliciousness = new Dictionary<string, float>();
		}
		
		if( BestGradesTime == null )
		{
			Debug.LogWarning("SaveFile: Best Grades Time is null");
			BestGradesTime = new Dictionary<string, float>();
		}
		
		if( BestTimes == null )
		{
			Debug.LogWarning("SaveFile: Best Times is null");
			BestTimes = new Dictionary<string, float>();
		}
		
		
		// The game instance is only checked for a warning; nothing below uses it.
		var ltGame = ZenriVik.LTGame.Instance;
		if( ltGame == null )
		{
			Debug.LogWarning("SaveFile: LTGame hasn't been initialized yet");
		}
		
		// Results go into a new dictionary so that BestGrades is not written to while it is being
		// enumerated, which Dictionary does not allow.
		var filteredBestGrades = new Dictionary<string, int>();
		
		foreach( KeyValuePair<string, int> grade in BestGrades )
		{
				//UPDATE SAVE
				if( !BestGradesEdibility.ContainsKey( grade.Key ) )
				{
					Debug.LogWarning( "SaveFile: Best Grades Edibility should have \"" + grade.Key + "\"" );
					BestGradesEdibility[grade.Key] = 0f;
				}
				
				if( !BestGradesDeliciousness.ContainsKey( grade.Key ) )
				{
					Debug.LogWarning( "SaveFile: Best Grades Deliciousness should have \"" + grade.Key + "\"" );
					BestGradesDeliciousness[grade.Key] = 0f;
				}
				
				if( !BestGradesTime.ContainsKey( grade.Key ) )
				{
					Debug.LogWarning( "SaveFile: Best Grades Times should have \"" + grade.Key + "\"" );
					// Default grade time for levels missing one; the same value is used when
					// upgrading from version 1.
					BestGradesTime[grade.Key] = 3599f;
				}
				
				if( !BestTimes.ContainsKey( grade.Key ) )
				{
					Debug.LogWarning( "SaveFile: Best Times should have \"" + grade.Key + "\"" );
					BestTimes[grade.Key] = -1f;
				}
				
				//FILTER IN LEVELS
				try
				{
					// A grade that fails to convert is kept as the serialized form of E, so the
					// level still counts as cleared.
					Grades.ConvertIntToGradeForDeserialization( grade.Value ); //just attempt to convert to see if this throws an exception, we don't care about the result.
					filteredBestGrades[grade.Key] = BestGrades[grade.Key];
				}
				catch
				{
					Debug.LogWarning( "SaveFile: Invalid grade for level \"" + grade.Key + "\"" );
					filteredBestGrades[grade.Key] = Grades.ConvertGradeToIntForSerialization( EGrades.E );
				}
		}
		
		BestGrades = filteredBestGrades;
	}

	/// <summary>
	/// BestGrades is the same dictionary object as the version-1 file's, not a copy, so later
	/// changes show up in both.
	/// </summary>
	public SaveFileVersion2( SaveFileVersion1 saveFile ) : this()
	{
		BestGrades = saveFile.BestGrades;
		
		foreach( string grade in BestGrades.Keys )
		{
			BestGradesDeliciousness[grade] = 0;
			BestGradesEdibility[grade] = 0;
			BestGradesTime[grade] = 3599f;
			BestTimes[grade] = -1;
		}
	}
	
	//UPDATED SAVE
	public void OnLevelCleared( string level, EGrades grade, float edibility, float deliciousness, float time )
	{

		// The stats are only replaced when the new grade is strictly higher, so a rerun with an
		// equal grade but better stats leaves them unchanged.
		int gradeAsInt = Grades.ConvertGradeToIntForSerialization( grade );

		if( !BestGrades.ContainsKey( level ) || BestGrades[level] < gradeAsInt )
		{
			BestGrades[level] = gradeAsInt;

			//Global Stats - Grades
			BestGradesDeliciousness[level] = deliciousness;
			BestGradesEdibility[level] = edibility;
			BestGradesTime[level] = time;	
		}
		
		//Global Stats - Times
		if( !BestTimes.ContainsKey( level ) || BestTimes[level] < 0 || time < BestTimes[level] )
		{
			// Updated separately from the grade whenever the run is faster or no real time exists
			// yet. From -1, a time of 42 is stored; a later 50 leaves it at 42.
			BestTimes[level] = time;	
		}
	}
	
	public string GetSaveString()
	{
		SerializingSkeleton skeleton = new SerializingSkeleton();
		skeleton.BestGrades = BestGrades;
		
		skeleton.BestGradesEdibility = BestGradesEdibility;
		skeleton.BestGradesDeliciousness = BestGradesDeliciousness;
		skeleton.BestGradesTime = BestGradesTime;
		skeleton.BestTimes = BestTimes;

		return Newtonsoft.Json.JsonConvert.SerializeObject( skeleton );
	}

	public bool HasLevelBeenCleared( string levelId )
	{
		return BestGrades.ContainsKey( levelId );
	}
	
	public EGrades GetBestGradeForLevel( string levelId )
	{
		return Grades.ConvertIntToGradeForDeserialization( BestGrades[levelId] );
	}
	
	public float GetBestTimeForLevel( string levelId )
	{
		// Clamps the -1 placeholder to 0. Like the other getters, it throws KeyNotFoundException
		// for a level with no entry, so check HasLevelBeenCleared first.
		return Mathf.Max( 0, BestTimes[levelId] );
	}
	
	public float GetBestGradeDeliciousnessForLevel( string levelId )
	{
		return BestGradesDeliciousness[levelId];
	}
	
	public float GetBestGradeEdibilityForLevel( string levelId )
	{
		return BestGradesEdibility[levelId];
	}

	public float GetBestGradeTimeForLevel( string levelId )
	{
		return BestGradesTime[levelId];
	}

	public SaveFileVersion3 ConvertToCurrentVersion()
	{
		// Version 2 is the last step before version 3; SaveFileVersion1 converts through here.
		return new SaveFileVersion3( this );
	}
	
	public class SerializingSkeleton
	{
		//Best Grades
		public Dictionary<string, int> BestGrades;
		
		//Global Stats
		public Dictionary<string, float> BestGradesEdibility;
		public Dictionary<string, float> BestGradesDeliciousness;
		public Dictionary<string, float> BestGradesTime;	
		public Dictionary<string, float> BestTimes;	
	}
}
