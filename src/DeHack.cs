/*
 * Provides static string helpers: AES encryption and decryption between UTF-8 text and Base64
 * using the shared key mCryptKey, plus an uppercase hexadecimal MD5 digest. Encrypt and Decrypt
 * use the same key, mode and padding, so Decrypt can read Encrypt's output as long as mCryptKey is
 * unchanged.
 */
using UnityEngine;
using System.Security.Cryptography;

public class DeHack 
{
	public static string mCryptKey = "REPLACE_WITH_32_BYTE_SECRET_KEY!";


	/// <summary>  
    /// AES加密  
    /// </summary>  
    public static string Encrypt(string toE)
	{  
        // The key is the UTF-8 bytes of mCryptKey. Its byte length must be 16, 24 or 32, or
        // assigning Key throws.
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(mCryptKey);  
        RijndaelManaged rDel = new RijndaelManaged();  
        
        rDel.Key = keyArray;  
        rDel.Mode = CipherMode.ECB;  
        rDel.Padding = PaddingMode.PKCS7;  
        ICryptoTransform cTransform = rDel.CreateEncryptor();  
        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toE);  
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);  
        return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);  
        
    }  
    /// <summary>  
    /// AES解密  
    /// </summary>  
    public static string Decrypt(string toD)
	{  
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(mCryptKey);  
        RijndaelManaged rDel = new RijndaelManaged();  
        rDel.Key = keyArray;  
        rDel.Mode = CipherMode.ECB;  
        rDel.Padding = PaddingMode.PKCS7;  
        ICryptoTransform cTransform = rDel.CreateDecryptor();  
        // The input must be valid Base64 and decode to whole padded blocks. Otherwise
        // FromBase64String or TransformFinalBlock throws.
        byte[] toEncryptArray = System.Convert.FromBase64String(toD);  
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);  
        return System.Text.Encoding.UTF8.GetString(resultArray);  
    }
	
	public static string MD5(string encryptString)
	{
		byte[] sor = System.Text.Encoding.Default.GetBytes(encryptString); 
 		MD5 md5 = new MD5CryptoServiceProvider(); 
 		byte[] result = md5.ComputeHash(sor); 
 		
		// BitConverter gives pairs such as "A1-0F-…". Removing the dashes leaves 32 uppercase hex
		// characters.
		string strbul = System.BitConverter.ToString( result ).Replace("-","");
		return strbul;
	}
}
