/// <summary>
/// Codes of the ConfigExceptions that the page loader throws.
/// </summary>
internal static class ExceptionId
{
    internal const int FileNotFound = 1;
    internal const int FileNotValidSchema = 3;
    internal const int FileNotValidXml = 4;
    internal const int FileUnknown = 5;
    internal const int Other = 6;
    internal const int ParseSchema = 7;
}
