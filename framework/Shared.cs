using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Bralerio.Shared
{
    public static class DBLibrary
    {
        /// <summary>
        /// The default value for null, DBNull or empty text; else the value converted to the type.
        /// </summary>
        public static object IsNull(object value, Type type, object defaultValue)
        {
            if (value == null || value == DBNull.Value || Convert.ToString(value) == "")
                return defaultValue;
            return Convert.ChangeType(value, type);
        }
    }

    public static class DateLibrary
    {
        /// <summary>
        /// A date as text that reads the same in every culture, e.g. 05-Dec-2026.
        /// </summary>
        public static string ConvertDateToInternational(DateTime date)
        {
            return date.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
        }

        internal static DateTime Parse(string date)
        {
            return DateTime.ParseExact(date, new[] { "dd-MMM-yyyy", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }
    }
}

namespace Bralerio.Shared.VMGold
{
    public static class DBSettings
    {
        /// <summary>
        /// The entry of DBConfig.xml that holds the distributors and the sign-in records.
        /// </summary>
        public const string DBSourceKey = "MFWE";
    }

    public enum LookUpType
    {
        GroupMembers
    }

    public enum ApplicationName
    {
        VMGoldMF = 4
    }
}

namespace Bralerio.Shared.Web.VMGold
{
    /// <summary>
    /// The cipher of stored passwords and of the encrypted settings: AES with the framework's key,
    /// as Base64 text.
    /// </summary>
    public class WebLibrary
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("Pf0l!oKey#4Inv$t");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("Nav&Units%2Iv7Zq");

        public string EncryptPassword(string text)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(Key, IV))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public string DecryptPassword(string text)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        public string Decrypt(string text)
        {
            return DecryptPassword(text);
        }
    }
}
