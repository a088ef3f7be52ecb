/// <summary>
/// A cursor over values: MoveNext moves to the next one.
/// </summary>
internal interface IValueHolder
{
    bool MoveNext();
    object GetCurrent();
    void Reset();
}
