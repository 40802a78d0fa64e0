// The game's level packs: imported by SaveFileVersion2.cs, no type of it in the first commit.
namespace ZenriVik.LTLevelPacks { }
