/// <summary>
/// Names and values of the parameters of the client's requests.
/// </summary>
internal static class RequestParameters
{
    internal static readonly string PARAM_NAME_RELOAD = ResourceStringTable.GetString(-386500827);
    internal static readonly string PARAM_NAME_ACTIVE_WIDGET = ResourceStringTable.GetString(-386500828);
    internal static readonly string PARAM_NAME_EVENT = ResourceStringTable.GetString(-386504003);
    internal static readonly string WIDGET_RELOAD = ResourceStringTable.GetString(-386500827);
}
