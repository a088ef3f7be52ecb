/// <summary>
/// A client message naming an action (e.g. the acknowledgement of a published series).
/// </summary>
internal sealed class ActionArgs : ValueChangeArgs
{
    private DataField action;

    public ActionArgs()
    {
        action = new DataField(ResourceStringTable.GetString(-386500772), new StringValue());
        GetGroup().AddItem(action);
    }

    internal string GetActionName()
    {
        return action.GetStringValue();
    }
}
