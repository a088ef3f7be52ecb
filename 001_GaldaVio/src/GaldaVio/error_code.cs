/// <summary>
/// Codes of the ConfigExceptions of the page size lookup (texts in DomIdRegistry).
/// </summary>
internal static class error_code
{
    internal const int design_loading_failed = 27;
}
