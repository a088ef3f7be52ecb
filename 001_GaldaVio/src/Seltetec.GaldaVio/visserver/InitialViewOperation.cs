internal sealed class InitialViewOperation : SeriesExporter
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(InitialViewOperation));

    private ProxyContext GetProxyContext() => owner as ProxyContext;

    public InitialViewOperation()
    {
        cri(ResourceStringTable.GetString(-386590064));
    }

    internal override void OnInitialized()
    {
        base.OnInitialized();
        var choiceSetting = new ChoiceSetting();
        choiceSetting.SetSettings(owner);
        choiceSetting.SetSelectedIndex(6);
        cql().AddItem(choiceSetting);
    }
}
