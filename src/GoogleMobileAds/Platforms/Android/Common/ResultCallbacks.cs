/*
 * C# interfaces for Android GMS API types: a result callback, a result exposing its Status, a
 * stats service that returns a pending player stats result, and that result exposing PlayerStats.
 */
using UnityEngine;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api {
    public interface ResultCallback<R> where R : Result
{
        void onResult(R arg_Result_1);
}

    public interface Result
    {
        Status getStatus();
    }
}

namespace Com.Google.Android.Gms.Games.Stats {
    public interface Stats
    {

        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);

    }

    

    public interface Stats_LoadPlayerStatsResult:Com.Google.Android.Gms.Common.Api.Result
    {

        PlayerStats getPlayerStats();

    }
}
