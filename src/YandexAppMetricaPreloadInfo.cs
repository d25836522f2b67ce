/*
 * Carries a tracking id and a string dictionary. Only the constructor fills them, so a default
 * instance has both null.
 */
using System.Collections.Generic;

[System.Serializable]
public struct YandexAppMetricaPreloadInfo
{
    public YandexAppMetricaPreloadInfo(string trackingId) : this()
    {
        TrackingId = trackingId;
        AdditionalInfo = new Dictionary<string, string>();
    }

    public string TrackingId { get; private set; }

    public Dictionary<string, string> AdditionalInfo { get; private set; }
}
