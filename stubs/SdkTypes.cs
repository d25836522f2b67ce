// Stand-ins for the outside SDK types that the game's SDK declarations name and nothing calls:
// OneSignal (push notifications), Google Play Games' Status, PendingResult, GoogleApiClient and
// Stats_LoadPlayerStatsResultObject, and AppMetrica's YandexAppMetricaConfig.
public class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }
}

namespace OneSignalPush.MiniJSON
{
    public static class Json { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class PendingResult<R> { }

    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}

public struct YandexAppMetricaConfig { }
