/// <summary>
/// The level modes of a switch: what a press sends (0 = toggle, 1 = up/down, 2 = on, 3 = off).
/// </summary>
internal sealed class LegendEntries : CodeNameMap
{
    private static readonly LegendEntries instance = new LegendEntries();

    internal LegendEntries()
    {
        AddEntry(0, ResourceStringTable.GetString(-386500815));
        AddEntry(1, ResourceStringTable.GetString(-386500816));
        AddEntry(2, ResourceStringTable.GetString(-386578106));
        AddEntry(3, ResourceStringTable.GetString(-386578097));
        SetSelectedCode(0);
    }

    internal static LegendEntries GetDefault()
    {
        return instance;
    }
}
