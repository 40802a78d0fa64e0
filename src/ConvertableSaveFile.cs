/// <summary>
/// An older save file format that can still be written out and be brought up to the current one
/// (SaveFileVersion1 -> SaveFileVersion2 -> SaveFileVersion3).
/// </summary>
public interface ConvertableSaveFile
{
	string GetSaveString();

	SaveFileVersion3 ConvertToCurrentVersion();
}
