// Stand-in for the Play Games Android binding types that src/Com/.../Result.cs names; bare, no members.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public interface PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats_LoadPlayerStatsResultObject { }
}
