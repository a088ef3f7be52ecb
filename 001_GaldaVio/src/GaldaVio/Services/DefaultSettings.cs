/// <summary>
/// A CodeNameMap of codes 0, 1 and 2, each named from the resource string table, with code 0
/// selected; GetDefault returns one shared instance built by the static field.
/// </summary>
internal class DefaultSettings : CodeNameMap
{
    internal DefaultSettings()
    {
        AddEntry(0, ResourceStringTable.GetString(-386576582));
        AddEntry(1, ResourceStringTable.GetString(-386576603));
        AddEntry(2, ResourceStringTable.GetString(-386576559));
        SetSelectedCode(new int?(0));
    }

    private static readonly DefaultSettings Default = new DefaultSettings();

    internal static DefaultSettings GetDefault()
    {
        return Default;
    }
}
