/*
 * Get returns the lowercase hex MD5 of the text's UTF-8 bytes. IsMD5FromEmptyString tells,
 * ignoring case, whether a stored hash equals Get of an empty string; User.CheckPassword treats
 * that as no password.
 */
using System;
using System.Text;

namespace Alnotor.Warehouse
{
  /// <summary>Пароли хранятся как MD5 их байтов UTF-8 (hex, строчными).</summary>
  public static class MD5
  {
    public static string Get(string text)
    {
      return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
    }

    public static bool IsMD5FromEmptyString(string hash)
    {
      return string.Equals(hash, Get(""), StringComparison.OrdinalIgnoreCase);
    }
  }
}
