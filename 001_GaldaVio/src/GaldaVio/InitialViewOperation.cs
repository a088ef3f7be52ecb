/// <summary>
/// Exporter whose kind comes from a resource string. After base attribute loading, it adds to its
/// choices a ChoiceSetting given owner as settings, with index 6 selected.
/// </summary>
internal sealed class InitialViewOperation : SeriesExporter
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(InitialViewOperation));

    private ProxyContext GetProxyContext() => owner as ProxyContext;

    public InitialViewOperation()
    {
        SetKind(ResourceStringTable.GetString(-386590064));
    }

    internal override void LoadAttributes()
    {
        base.LoadAttributes();
        var choiceSetting = new ChoiceSetting();
        choiceSetting.SetSettings(owner);
        choiceSetting.SetSelectedIndex(6);
        GetChoices().AddItem(choiceSetting);
    }
}
