namespace ZenriVik
{
	/// <summary>
	/// The breads one can play; the names go into localisation keys ("breadName" + type).
	/// </summary>
	public enum BreadTypes
	{
		Wholemeal,
		Cracker,
		Baguette,
		Bagel,
	}
}
