/*
 * Keeps integer scores in PlayerPrefs as AES-encrypted Base64 text and reads them back. Awake
 * turns the inspector strings into the key and IV of a shared Aes object, so it must run before
 * savescore or getscore. Those two methods pass that key and IV to static helpers, and each helper
 * builds its own Aes instance and streams the text through a CryptoStream.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


public class AESEncryp : MonoBehaviour
{
    public string Keys, IVs;
    /// <summary>
    /// After Awake only its Key and IV are read; the helpers never encrypt with this instance
    /// itself.
    /// </summary>
    Aes myAes = Aes.Create();
    private void Awake()
    {
        byte[] DecKey = Encoding.ASCII.GetBytes(ConvertString(Keys));
        byte[] Iv = Encoding.ASCII.GetBytes(IVs);

        myAes.Key = DecKey;
        myAes.IV = Iv;
    }

    // Update is called once per frame
    void Update()
    {

    }
    static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
    {
        byte[] encrypted;

        using (Aes aesAlg = Aes.Create())
        {
            aesAlg.Key = Key;
            aesAlg.IV = IV;

            ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(plainText);
                    }
                    // Read only after the StreamWriter is disposed, because disposing it also
                    // closes the CryptoStream, which writes the final padded block into the memory
                    // stream.
                    encrypted = msEncrypt.ToArray();
                }
            }
        }

        return encrypted;
    }
    static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
    {
        string plaintext = null;
        using (Aes aesAlg = Aes.Create())
        {
            aesAlg.Key = Key;
            aesAlg.IV = IV;

            ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        // Only the first line comes back, which is enough for a score string with
                        // no newline in it.
                        plaintext = srDecrypt.ReadLine();
                    }
                }
            }
        }

        return plaintext;
    }
    /// <summary>
    /// Keeps at most the first 16 characters and passes shorter strings through unchanged. A
    /// 20-character key becomes 16 ASCII bytes, a 128-bit key. Aes rejects other key lengths here,
    /// and the IV likewise needs 16 characters.
    /// </summary>
    private string ConvertString(string stringToConvert)
    {
        if (stringToConvert.Length > 16)
        {
            StringBuilder builder = new StringBuilder();
            char[] charArray = stringToConvert.ToCharArray();

            int size = charArray.Length;
            for (int i = 0; i < 16; i++)
            {
                if (i <= size)
                {
                    builder.Append(charArray[i]);

                }
            }
            stringToConvert = builder.ToString();
        }
        return stringToConvert;
    }
    public void savescore(string s, int score)
    {
        byte[] encrypted = EncryptStringToBytes_Aes(score.ToString(), myAes.Key, myAes.IV);
        string scoreee = Convert.ToBase64String(encrypted);
        PlayerPrefs.SetString(s, scoreee);
    }

    /// <summary>
    /// t is the Base64 text savescore stored, not the PlayerPrefs key it was stored under.
    /// </summary>
    public string getscore(string t)
    {
        byte[] test = Convert.FromBase64String(t);
        return DecryptStringFromBytes_Aes(test, myAes.Key, myAes.IV);
    }
}
