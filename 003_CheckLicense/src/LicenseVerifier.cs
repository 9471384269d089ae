/*
 * Hands a license path and a fixed product ID to TPLicense's check-and-write call, and returns the
 * string it gives back.
 */
using System;
using TPLicense;

namespace CheckLicense
{
    public class LicenseVerifier
    {
        /// <summary>
        /// Every check sends this same ID.
        /// </summary>
        private const string cProductID = "100";

        public static string GetEncryptedURL(String a_licensePath)
        {
            string encryptedURL = "";        
            encryptedURL = TPLicense.TPLicense.CheckLicenseAndWriteToFile(a_licensePath, cProductID);

            return encryptedURL;
        }
    }
}
