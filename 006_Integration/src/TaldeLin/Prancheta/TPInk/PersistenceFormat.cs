using System.Xml.Serialization;

namespace TaldeLin.Prancheta.TPInk {
    /// <summary>
    /// These are the different encodings for TPInk.
    /// </summary>
    public enum PersistenceFormat {
        /// <summary>
        /// Values are positional; append new formats at the end to keep existing numbers.
        /// </summary>
        InkSerializedFormat,

        Base64InkSerializedFormat,

        Gif,

        Base64Gif,

        SolneVanInk
    }
}
