// Stand-in for the Google Play Games plug-in: the types that src/GooglePlayGames/IClientImpl.cs names, declared only.
namespace GooglePlayGames
{
	public interface TokenClient
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
	}

	public enum CommonStatusCodes
	{
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public sealed class PlatformConfiguration
	{
	}
}
