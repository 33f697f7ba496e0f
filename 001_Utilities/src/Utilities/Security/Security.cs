/*
 * Keeps the credentials stored in the machine definition (vendor code and passwords) out of plain
 * sight: Encode turns the text into Base64 of its UTF-8 bytes and Decode reverses it. Empty text
 * stays empty; text that is not Base64 (written by hand) is returned as it is.
 */
using System;
using System.Text;

namespace Utilities.Security
{
    public static class Security
    {
        public static string Encode(string plain)
        {
            if (string.IsNullOrEmpty(plain))
                return string.Empty;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plain));
        }

        public static string Decode(string encoded)
        {
            if (string.IsNullOrEmpty(encoded))
                return string.Empty;
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
            }
            catch (FormatException)
            {
                return encoded;
            }
        }
    }
}
