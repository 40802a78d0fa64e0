/// <summary>
/// The game's places. The names go into save keys, leaderboard names and localisation keys
/// ("levelName" + venue). The story venues come first, in their unlock order (LTProgress), so that
/// a walk over every venue meets them in that order.
/// </summary>
public enum LTVenue
{
	Kitchen,
	Lounge,
	Bedroom,
	Bathroom,
	Garage,
	Garden,
	PetrolStation,
	Epilogue,
	Tutorial,
	Tf2,
	May4th,
	Futuristic,
	Desert,
}
