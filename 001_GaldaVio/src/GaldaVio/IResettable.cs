/// <summary>
/// Something that releases what it holds.
/// </summary>
internal interface IResettable
{
    void ResetState();
}
