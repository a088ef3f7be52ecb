/// <summary>
/// A cursor over values: IsReady moves to the next one.
/// </summary>
internal interface IValueHolder
{
    bool IsReady();
    object GetCurrent();
    void Reset();
}
