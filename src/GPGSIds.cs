/// <summary>
/// Collects the leaderboard and achievement identifier strings as const fields, so callers refer to
/// them by name. Because they are const, each value is copied into every calling assembly at
/// compile time.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_best_depth = "YOUR_LEADERBOARD_BEST_DEPTH_ID";
	public const string achievement_the_definition_of_insanity = "YOUR_ACHIEVEMENT_DEFINITION_OF_INSANITY_ID";
	public const string achievement_collector = "YOUR_ACHIEVEMENT_COLLECTOR_ID";
	public const string achievement_titan_of_industry = "YOUR_ACHIEVEMENT_TITAN_OF_INDUSTRY_ID";
	public const string achievement_tourist = "YOUR_ACHIEVEMENT_TOURIST_ID";
	public const string leaderboard_most_gems = "YOUR_LEADERBOARD_MOST_GEMS_ID";
	public const string achievement_playing_favourites = "YOUR_ACHIEVEMENT_PLAYING_FAVOURITES_ID";
}
