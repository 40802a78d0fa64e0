/// <summary>
/// SaveFileVersion is intended to create a new save file format in a manner that preserves functionality and compatibility
/// of older save file formats on an older version of the game.
/// </summary>

using System;
using System.Security.Permissions;
using System.Collections.Generic;

public class SaveFileVersion1 : ConvertableSaveFile
{
	//DO NOT RENAME THESE FIELDS!!!!
	public readonly DateTime Timestamp;
	public readonly Dictionary<string, int> BestGrades;
	
	public SaveFileVersion1()
	{
		BestGrades = new Dictionary<string,int>();
	}
	
	public SaveFileVersion1( string saveString )
	{
		SerializingSkeleton skeleton = Newtonsoft.Json.JsonConvert.DeserializeObject<SerializingSkeleton>( saveString );
		BestGrades = skeleton.BestGrades;
		
		foreach( KeyValuePair<string, int> grade in BestGrades )
		{
			Grades.ConvertIntToGradeForDeserialization( grade.Value ); //just attempt to convert to see if this throws an exception, we don't care about the result.
		}
	}
	
	public void OnLevelCleared( string level, EGrades grade )
	{
		int gradeAsInt = Grades.ConvertGradeToIntForSerialization( grade );
		if( !BestGrades.ContainsKey( level ) || BestGrades[level] < gradeAsInt )
		{
			BestGrades[level] = gradeAsInt;
		}
	}
	
	public string GetSaveString()
	{
		SerializingSkeleton skeleton = new SerializingSkeleton();
		skeleton.BestGrades = BestGrades;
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
	
	public SaveFileVersion3 ConvertToCurrentVersion()
	{
		SaveFileVersion2 version2 = new SaveFileVersion2( this );
		return version2.ConvertToCurrentVersion();
	}
	
	public class SerializingSkeleton
	{
		public Dictionary<string, int> BestGrades;
	}
}
