using System.Threading;

namespace Seltetec.Global
{
    /// <summary>
    /// The culture of the current request.
    /// </summary>
    internal static class CultureList
    {
        /// <summary>
        /// True when the user's language is written from right to left: containers then mirror their margins.
        /// </summary>
        internal static bool IsMirrored()
        {
            return Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;
        }
    }
}
