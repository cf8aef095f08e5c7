/*
 * Encrypts and decrypts strings with DES, and both static methods use the same static key and IV,
 * so DecryptString reverses EncryptString. Encryption turns UTF-8 bytes into cipher bytes and then
 * into Base64, and decryption runs the same path backwards.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
using System.IO;

public sealed class Cryptography
{
    //定义密钥
    static byte[] m_Key = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
    static byte[] m_IV = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    /// <summary>
    /// EncryptString 方法
    /// </summary>
    /// <param name="encryptString">需要加密的字符串</param>
    /// <returns>加密后的字</returns>
    public static string EncryptString(string encryptString)
    {
        // Empty input returns empty. This check sits outside the try, so a null argument throws.
        if (encryptString.Length <= 0) return "";
        try
        {
            byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dSP = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();

            CryptoStream cryptoStream = new CryptoStream(memoryStream, dSP.CreateEncryptor(m_Key, m_IV), CryptoStreamMode.Write);
            cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Writes the padded final block, so 5 UTF-8 bytes become 8 cipher bytes and 12 Base64
            // characters.
            cryptoStream.FlushFinalBlock();
            return Convert.ToBase64String(memoryStream.ToArray());
        }
        catch
        {
            // Any exception returns the input unchanged instead of ciphertext.
            return encryptString;
        }
    }

    /// <summary>
    /// DecryptString 方法
    /// </summary>
    /// <param name="decryptString">需要解密的字符串</param>
    /// <returns>解密后的字符串</returns>
    public static string DecryptString(string decryptString)
    {
        if (decryptString.Length <= 0)
            return "";
        try
        {
            // Bad Base64 or bad padding throws here, and the catch returns the input as given.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider dSP = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, dSP.CreateDecryptor(m_Key, m_IV), CryptoStreamMode.Write);
            cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
            cryptoStream.FlushFinalBlock();
            return System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());
        }
        catch
        {
            return decryptString;
        }
    }
}
