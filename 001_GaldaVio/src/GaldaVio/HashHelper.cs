using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Hashes of the users' passwords.
/// </summary>
internal static class HashHelper
{
    /// <summary>
    /// The MD5 hash of the UTF-8 text, as lower-case hex digits.
    /// </summary>
    internal static string ComputeMd5Hash(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            StringBuilder builder = new StringBuilder();
            foreach (byte b in hash)
            {
                builder.Append(b.ToString(ResourceStringTable.GetString(-386500817)));
            }
            return builder.ToString();
        }
    }
}
