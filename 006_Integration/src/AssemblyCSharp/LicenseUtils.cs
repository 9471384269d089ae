using System;
using System.IO;
using System.Security.Cryptography;

namespace AssemblyCSharp
{
    /// <summary>
    /// Reads an encrypted license file and turns its first four lines into a LicenseResult. The key
    /// and IV come from FileManagerSettings and are shared with Decrypt.
    /// </summary>
    public class LicenseUtils
    {

        // The LICENSE_STATUS enum is used to send a message back to the
        //  calling program that describes the status of the license. Depending on the message it receives, the calling program
        //  can react accordingly. For instance if the LICENSE_STATUS is EXPIRED or INVALID, then you would probably want to 
        //  abort the program with a message saying that the license has expired.
        public enum LICENSE_STATUS
        {
            /// <summary>
            /// The license file stores the status as an integer that is cast to this enum, so VALID
            /// is 0 through NOT_SUBSCRIBED at 5. Reordering or inserting members changes what
            /// existing files mean.
            /// </summary>
            VALID,
            EXPIRED,
            NO_LICENSE,
            WARNING,
            DEMO_INVALIDREG,
            NOT_SUBSCRIBED
        };


        // Our return type from the LicenseUtils library should be a LicenseResult, which will contain a license status and
        //  other details regarding the license.
        // Dates are returned as a string, instead of the DateTime object because the DateTime format can change from one
        //  computer to the next, depending on the default Culture. We don't want to have to worry about things like the month
        //  (01..12) being interpreted as the day or month, hence the string.
        public class LicenseResult
        {
            public LICENSE_STATUS status = LICENSE_STATUS.NO_LICENSE; // default to NO_LICENSE until we can read in the license
                                                                      // and detemine the proper status

            public string userName;
            public string expirationDate;
            public string warningDate;
        }

        // Takes the path to the encrypted license file, decripts it and tries to parse the information in it.
        public static LicenseResult GetInfoFromEncryptedFile(string a_EncryptedPath)
        {
            FileStream fIn = null;
            CryptoStream cs = null;

            StreamReader reader;
            string input;
            string result = "";

            // The path argument is itself encrypted and is decoded through DecryptString before
            // the file is opened.
            fIn = new FileStream(DecryptString(a_EncryptedPath), FileMode.Open, FileAccess.Read);

            // Initialize the algorithm.
            RijndaelManaged RMCrypto = new RijndaelManaged();

            RMCrypto.Padding = PaddingMode.PKCS7;

            cs = new CryptoStream(fIn, RMCrypto.CreateDecryptor(FileManagerSettings.Key, FileManagerSettings.IV), CryptoStreamMode.Read);

            reader = new StreamReader(cs);

            while ((input = reader.ReadLine()) != null)
            {
                // Every line gets a trailing "\n", so the Split below always yields one extra
                // empty element at the end.
                result += input + "\n";
            }

            LicenseResult licenseResult = new LicenseResult();

            string[] lines = result.Split('\n');

            // Because of the trailing empty element, a three-line file already gives Length 4.
            // Lines[3] is then "", int.Parse throws, and the status stays NO_LICENSE.
            if (lines.Length >= 4) // we need to have at least the status line, so we try to read it.
            {
                licenseResult.expirationDate = lines[0];
                licenseResult.warningDate = lines[1];
                licenseResult.userName = lines[2];

                try
                {
                    // The cast accepts any integer. Only 0 to 5 match a named status, and
                    // non-numeric text leaves the default NO_LICENSE.
                    licenseResult.status = (LICENSE_STATUS)int.Parse(lines[3]);
                }
                catch { }
            }

            // Closes the wrappers from the outside in. Only CryptographicException is caught, so
            // any other exception thrown here reaches the caller.
            try
            {
                if (reader != null)
                    reader.Close();
                if (cs != null)
                    cs.Close();
                if (fIn != null)
                    fIn.Close();
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
            }


            return licenseResult;
        }

        public static string DecryptString(string EncryptedString)
        {
            return Decrypt(StrToByteArray(EncryptedString));
        }


        // Function to Convert String to Byte Array
        public static byte[] StrToByteArray(string str)
        {
            // Empty input is rejected here. Without this check, Substring(0, 3) would throw
            // further down.
            if (str.Length == 0)
                throw new Exception("Invalid string value in StrToByteArray");

            byte val;
            // Each byte is written as three decimal digits, for example "072101" gives { 72, 101
            // }. The length must be a multiple of three, or the last Substring throws. A group
            // above 255 makes byte.Parse throw.
            byte[] byteArr = new byte[str.Length / 3];
            int i = 0;
            int j = 0;
            do
            {
                val = byte.Parse(str.Substring(i, 3));
                byteArr[j++] = val;
                i += 3;
            }
            while (i < str.Length);
            return byteArr;
        }

        public static string Decrypt(byte[] EncryptedValue)
        {
            #region Write the encrypted value to the decryption stream
            // Initialize the algorithm.
            RijndaelManaged RMCrypto = new RijndaelManaged();

            RMCrypto.Padding = PaddingMode.PKCS7;


            // Create the streams used for decryption.

            ICryptoTransform ct = RMCrypto.CreateDecryptor(FileManagerSettings.Key, FileManagerSettings.IV);

            var msDecrypt = new MemoryStream();

            var csDecrypt = new CryptoStream(msDecrypt, ct, CryptoStreamMode.Write);

            csDecrypt.Write(EncryptedValue, 0, EncryptedValue.Length);

            // Decrypts the last block and strips the PKCS7 padding. Without this call, the final
            // block would never reach msDecrypt.
            csDecrypt.FlushFinalBlock();

            // The CryptoStream left the position at the end, so the stream is rewound before
            // reading the plaintext back.
            msDecrypt.Position = 0;

            byte[] Seq = new byte[msDecrypt.Length];

            msDecrypt.Read(Seq, 0, Seq.Length);

            msDecrypt.Close();
            #endregion

            return new System.Text.UTF8Encoding().GetString(Seq);
        }
    }

}
