namespace GaldaVio
{
    /// <summary>
    /// Texts the pages share.
    /// </summary>
    internal static class Constants
    {
        internal static readonly string TrueText = ResourceStringTable.GetString(-386576651);

        /// <summary>
        /// The application key of the server's global context.
        /// </summary>
        internal static readonly string GlobalObjectKey = ResourceStringTable.GetString(-386573049);
    }
}
