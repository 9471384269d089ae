/*
 * Holds one user's subscription record (device id, email, product SKU, and the expiry and last
 * check as seconds since 1970) and turns it into bytes and back with BinaryFormatter. Serialize
 * drives GetObjectData, which writes only fields that are set. Deserialize runs the matching
 * constructor, which reads each optional field in its own try, so absent keys keep their defaults.
 * A binder maps every stored type name to SubscriptionModel, so the bytes load as this class
 * whatever assembly or type name they were written under.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace NewLicenseGenerator
{
    [Serializable]
    public class SubscriptionModel : ISerializable
    {
        public string userDeviceGuid;
        public string userEmail;
        public string appOriginalVerion;
        public int appOriginalPurchaseDate;
        public string subscriptionSKU;
        public long subscriptionExpirationDate;
        public long lastVerificationDate;

        public string promocodeToken;

        public bool setFromError;

        /// <summary>
        /// Takes the device id and email from the current UserSettings; every other field keeps its
        /// default.
        /// </summary>
        public SubscriptionModel()
        {
            userDeviceGuid = UserSettings.UserGuid;
            userEmail = UserSettings.UserAccount;

        }

        public SubscriptionModel(string email, string deviceId, string sku, string expiration)
        {
            userEmail = email;
            userDeviceGuid = deviceId;
            subscriptionSKU = sku;
            // Expiration is parsed as yyyy/MM/dd in the invariant culture; a null or unparsable
            // string leaves subscriptionExpirationDate at 0, which GetObjectData then omits.
            if (expiration != null)
            {
                try
                {
                    // Midnight of the parsed day minus the epoch, so a day two days past the epoch
                    // yields 172800 seconds.
                    TimeSpan t = DateTime.ParseExact(expiration, "yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture) - new DateTime(1970, 1, 1);
                    long secondsSinceEpoch = (long)t.TotalSeconds;
                    subscriptionExpirationDate = secondsSinceEpoch;
                }
                catch
                {
                }
            }
            try
            {
                // Stamps the verification time from local DateTime.Now, not from UTC.
                TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1);
                long secondsSinceEpoch = (long)t.TotalSeconds;
                lastVerificationDate = secondsSinceEpoch;
            }
            catch
            {
            }
        }

        //Deserialization constructor.
        public SubscriptionModel(SerializationInfo info, StreamingContext context)
        {
            // userDeviceGuid and userEmail share only this outer try, so if either key is missing,
            // no later field is read and all keep their defaults.
            try
            {
                userDeviceGuid = (string)info.GetValue("userDeviceGuid", typeof(string));
                userEmail = (string)info.GetValue("userEmail", typeof(string));
                try
                {
                    appOriginalVerion = (string)info.GetValue("appOriginalVerion", typeof(string));
                }
                catch { }
                try
                {
                    // Read as long and then narrowed to int to fit the field.
                    appOriginalPurchaseDate = (int)(long)info.GetValue("appOriginalPurchaseDate", typeof(long));
                }
                catch { }
                try
                {
                    subscriptionSKU = (string)info.GetValue("subscriptionSKU", typeof(string));
                }
                catch { }
                try
                {
                    subscriptionExpirationDate = (long)info.GetValue("subscriptionExpirationDate", typeof(long));
                }
                catch { }
                try
                {
                    lastVerificationDate = (long)info.GetValue("lastVerificationDate", typeof(long));
                }
                catch { }
                try
                {
                    promocodeToken = (string)info.GetValue("promocodeToken", typeof(string));
                }
                catch { }
                try
                {
                    setFromError = (bool)info.GetValue("setFromError", typeof(bool));
                }
                catch { }
            }
            catch
            {
            }
        }

        //Serialization function.
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Device id, email and setFromError are always written; the other fields only when
            // non-empty or non-zero, which is why the constructor tolerates missing keys.
            info.AddValue("userDeviceGuid", userDeviceGuid);
            info.AddValue("userEmail", userEmail);
            if (!string.IsNullOrEmpty(appOriginalVerion))
                info.AddValue("appOriginalVerion", appOriginalVerion);
            if (appOriginalPurchaseDate != 0)
                info.AddValue("appOriginalPurchaseDate", appOriginalPurchaseDate);
            if (!string.IsNullOrEmpty(subscriptionSKU))
                info.AddValue("subscriptionSKU", subscriptionSKU);
            if (subscriptionExpirationDate != 0)
                info.AddValue("subscriptionExpirationDate", subscriptionExpirationDate);
            if (lastVerificationDate != 0)
                info.AddValue("lastVerificationDate", lastVerificationDate);
            if (promocodeToken != null)
                info.AddValue("promocodeToken", promocodeToken);
            info.AddValue("setFromError", setFromError);
        }

        public byte[] Serialize()
        {
            BinaryFormatter bf = new BinaryFormatter();

            MemoryStream ms = new MemoryStream();
            // BinaryFormatter calls GetObjectData here because the class implements ISerializable.
            bf.Serialize(ms, this);
            byte[] result = ms.ToArray();
            ms.Close();
            return result;
        }
        public static SubscriptionModel Deserialize(byte[] bytes)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // With this binder, every type name in the stream resolves to SubscriptionModel
            // instead of the type the stream names.
            bf.Binder = new SubscriptionModelSerializationBinder();
            MemoryStream ms = new MemoryStream(bytes);
            ms.Seek(0, SeekOrigin.Begin);
            return (SubscriptionModel)bf.Deserialize(ms);
        }

        public string PrintSubscriptionModel()
        {
            // Expiration appears as raw seconds since 1970, not as a formatted date.
            return "sku: " + subscriptionSKU + ", Device ID: " + userDeviceGuid + ", User Email: " + userEmail + ", Expiration: " + subscriptionExpirationDate;
        }
    }

    sealed class SubscriptionModelSerializationBinder : SerializationBinder
    {
        /// <summary>
        /// Ignores both names it is given and returns the same type every time.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            return typeof(SubscriptionModel);
        }
    }
}
