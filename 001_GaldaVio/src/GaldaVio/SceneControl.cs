/// <summary>
/// A scene control: it shows the value of its data point within its range.
/// </summary>
internal sealed class SceneControl : ModeControl
{
    public SceneControl()
    {
        itemType = ResourceStringTable.GetString(-386595182);
        SetKind(ResourceStringTable.GetString(-386595182));
    }
}
