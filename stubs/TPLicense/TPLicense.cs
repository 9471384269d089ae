// Stand-in for the maker's licence library TPLicense, which can't be had. It ALWAYS refuses: it never
// reports a valid licence, and no file, setting, date or argument changes that. Apart from refusing it
// does its work as the app's reader (AssemblyCSharp.LicenseUtils.GetInfoFromEncryptedFile) expects: it
// writes a Rijndael-encrypted result file of four lines (expiration date, warning date, user name,
// LICENSE_STATUS number) and returns that file's path, encrypted, as three decimal digits a byte.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TPLicense
{
    public class TPLicense
    {
        // LicenseUtils.LICENSE_STATUS: NO_LICENSE = 2, DEMO_INVALIDREG = 4 (a licence file that can't be verified).
        private const int cNoLicense = 2;
        private const int cInvalidRegistration = 4;

        // The app's Key and IV before LoadKeys, and after it while its key resource is a blank placeholder.
        private static readonly byte[] sKey = new byte[16];
        private static readonly byte[] sIV = new byte[16];

        public static string CheckLicenseAndWriteToFile(string a_licensePath, string a_message)
        {
            Console.WriteLine("TPLicense: checking " + a_licensePath + " for product " + a_message);

            int status = File.Exists(a_licensePath) ? cInvalidRegistration : cNoLicense;
            string resultPath = Path.Combine(Path.GetTempPath(), "TPLicense-" + Guid.NewGuid().ToString("N") + ".tmp");
            string content = "\n\n\n" + status + "\n";
            File.WriteAllBytes(resultPath, Encrypt(Encoding.UTF8.GetBytes(content)));

            StringBuilder encryptedPath = new StringBuilder();
            foreach (byte b in Encrypt(Encoding.UTF8.GetBytes(resultPath)))
            {
                encryptedPath.Append(b.ToString("D3"));
            }
            return encryptedPath.ToString();
        }

        private static byte[] Encrypt(byte[] a_data)
        {
            using (RijndaelManaged rijndael = new RijndaelManaged())
            {
                rijndael.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform encryptor = rijndael.CreateEncryptor(sKey, sIV))
                {
                    return encryptor.TransformFinalBlock(a_data, 0, a_data.Length);
                }
            }
        }
    }
}
