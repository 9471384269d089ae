/*
 * Saves and loads JSON text, optionally encrypted with Rijndael using PKCS7 padding and the key
 * and IV from FileManagerSettings. Both readers fall back to plain UTF-8 text when decryption
 * throws, so plain and encrypted content both load through the same call. The fallback passes
 * isCrypto=false, and that branch never recurses, so it ends after at most one retry.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class CryptUtils
{
    public static bool WriteJsonLocal(string path, string json, bool isCrypto = true)
    {
        bool ret = true;
        // Only the encrypted branch catches errors and returns false; in the plain branch a
        // failing WriteAllBytes throws to the caller.
        if (isCrypto)
        {
            try
            {
                RijndaelManaged algorithm = new RijndaelManaged();
                algorithm.Padding = PaddingMode.PKCS7;

                CryptoStream fs = new CryptoStream(new FileStream(path, FileMode.Create, FileAccess.Write), algorithm.CreateEncryptor(FileManagerSettings.Key, FileManagerSettings.IV), CryptoStreamMode.Write);

                byte[] buffer = UTF8Encoding.UTF8.GetBytes(json);
                fs.Write(buffer, 0, buffer.Length);
                fs.Flush();
                // FlushFinalBlock writes the last block with its PKCS7 padding; without it the
                // file would be cut short and could not be decrypted.
                fs.FlushFinalBlock();
                fs.Close();
            }
            catch (Exception e)
            {
                ret = false;
                LogUtils.Log("Failed to save json to: " + path + " - " + e.Message);
            }
        }
        else
        {
            byte[] buffer = UTF8Encoding.UTF8.GetBytes(json);
            File.WriteAllBytes(path, buffer);
        }
        return ret;
    }
    public static string ReadCrypto(byte[] data, bool isCrypto = true)
    {
        string fileText = null;
        Stream fs = null;
        if (isCrypto)
        {
            try
            {
                MemoryStream s = new MemoryStream(data);
                
                s.Seek(0, SeekOrigin.Begin);
                fs = s;

                RijndaelManaged algorithm = new RijndaelManaged();
                algorithm.Padding = PaddingMode.PKCS7;
                StreamReader streamReader = new StreamReader(new CryptoStream(s, algorithm.CreateDecryptor(FileManagerSettings.Key, FileManagerSettings.IV), CryptoStreamMode.Read));
                fileText = streamReader.ReadToEnd();
                streamReader.Close();
            }
            catch
            {
                if(fs != null)
                {
                    try
                    {
                        fs.Close();
                    }
                    catch { }
                }
                // Any decryption failure, such as wrong padding from plain input, retries the same
                // bytes as plain UTF-8 text.
                return ReadCrypto(data, false);
            }
        }
        else
        {
            fileText = UTF8Encoding.UTF8.GetString(data);
        }

        
        return fileText;
    }
    public static string ReadJsonLocal(string path, bool isCrypto = true)
    {
        string fileText = null;
        Stream fs = null;

        // A missing file returns null, not an empty string.
        if (File.Exists(path))
        {
            if (isCrypto)
            {
                try
                {
                    RijndaelManaged algorithm = new RijndaelManaged();
                    algorithm.Padding = PaddingMode.PKCS7;
                    fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                    CryptoStream stream = new CryptoStream(fs, algorithm.CreateDecryptor(FileManagerSettings.Key, FileManagerSettings.IV), CryptoStreamMode.Read);
                    StreamReader streamReader = new StreamReader(stream);
                    fileText = streamReader.ReadToEnd();
                    streamReader.Close();
                }
                catch
                {
                    if (fs != null)
                    {
                        try
                        {
                            fs.Close();
                        }
                        catch { }
                    }
                    return ReadJsonLocal(path, false);
                }
            }
            else
            {
                fileText = File.ReadAllText(path);
            }
        }

        // After a successful decrypt, closing the reader has already closed fs, so this second
        // close does nothing; the try guards it anyway.
        if (fs != null)
        {
            try
            {
                fs.Close();
            }
            catch { }
        }
        return fileText;
    }
}
