using Newtonsoft.Json;

internal sealed class DeviceCredentials
{
    private string deviceKey;
    private string deviceUuid;

    public DeviceCredentials()
    {
    }

    [JsonProperty("devicekey")]
    internal string DeviceKey
    {
        get
        {
            return deviceKey;
        }
        set
        {
            deviceKey = value;
        }
    }

    [JsonProperty("deviceuuid")]
    internal string DeviceUuid
    {
        get
        {
            return deviceUuid;
        }
        set
        {
            deviceUuid = value;
        }
    }
}
