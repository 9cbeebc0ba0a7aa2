using System.Text;

/// <summary>
/// String comparison, UTF-8 length and SHA-1 digests.
/// </summary>
public static class StringConvert
{
    /// <summary>
    /// Ordinal, case-sensitive equality; two nulls are equal.
    /// </summary>
    public static bool equals(string a, string b)
    {
        return string.Equals(a, b, System.StringComparison.Ordinal);
    }

    public static int GetUTF8Length(string value)
    {
        return Encoding.UTF8.GetByteCount(value);
    }

    /// <summary>
    /// The SHA-1 of the UTF-8 bytes, as 40 lower-case hex digits.
    /// </summary>
    public static string SHA1(string value)
    {
        byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(value));
        return System.Convert.ToHexString(hash).ToLowerInvariant();
    }
}
