/*
 * Declares the internal contract for a Play Games client: build a platform configuration from
 * client settings, create a token client, and fetch player stats through a status callback.
 */
using System;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);

		TokenClient CreateTokenClient(bool reset);

		void GetPlayerStats(IntPtr apiClientPtr, Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
	}

	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
