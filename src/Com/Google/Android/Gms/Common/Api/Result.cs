/*
 * Declares bare Play Games contracts that fit together: loadPlayerStats takes a client and a
 * boolean and hands back a PendingResult carrying a stats load result, a ResultCallback accepts
 * only types implementing Result, and every Result exposes a Status describing the outcome.
 */
namespace Com.Google.Android.Gms.Common.Api
{
  public interface Result
  {
    Status getStatus();
  }
}

namespace Com.Google.Android.Gms.Common.Api
{
  public interface ResultCallback<R> where R: Result
  {
    void onResult(R param1);
  }
}

namespace Com.Google.Android.Gms.Games.Stats
{
  public interface PlayerStats
  {
    float getAverageSessionLength();

    float getChurnProbability();

    int getDaysSinceLastPlayed();

    int getNumberOfPurchases();

    int getNumberOfSessions();

    float getSessionPercentile();

    float getSpendPercentile();

    float getSpendProbability();
  }
}

namespace Com.Google.Android.Gms.Games.Stats
{
  public interface Stats 
  {
    Com.Google.Android.Gms.Common.Api.PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient param1, bool param2);
  }
}
