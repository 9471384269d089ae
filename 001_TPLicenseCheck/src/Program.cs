/*
 * Passes the first argument and a license path beside the executable to TPLicense, then prints its
 * result as Base64 of UTF-8 bytes, or an empty line without arguments.
 */
using System;
using System.IO;
using System.Text;
using TPLicense;

namespace TPLicenseCheck
{
    class Program
    {
        static void Main(string[] args)
        {
            var result = "";
            if (args.Length >= 1)
            {
                var message = args[0];
                // BaseDirectory ends with a separator, so GetDirectoryName returns that directory
                // itself.
                string path = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) + @"\SolneVan.license";
                result = TPLicense.TPLicense.CheckLicenseAndWriteToFile(path,message);

                var bytes = Encoding.UTF8.GetBytes(result);
                result = Convert.ToBase64String(bytes);
            } 
            Console.WriteLine(result);

        }
    }
}
