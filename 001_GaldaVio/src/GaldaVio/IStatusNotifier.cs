/// <summary>
/// A session's page cache as the session sees it (TileCache); the session calls the cache itself, so the
/// interface names no members.
/// </summary>
internal interface IStatusNotifier
{
}
