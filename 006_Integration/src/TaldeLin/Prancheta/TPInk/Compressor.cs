/*
 * Forwards byte-array compression and decompression to the LZF class without any extra handling.
 */
using TaldeLin.Prancheta.TPInk;
using UnityEngine;
using UnityEngine.UI;

namespace TaldeLin.Prancheta.TPInk
{
    public class Compressor 
    {
        public static byte[] Compress(byte[] a_Source)
        {
            return LZF.CompressToByteArray(a_Source);
        }
        public static byte[] DeCompress(byte[] a_Source)
        {
            return LZF.DeCompressToByteArray(a_Source);

        }
    }
}
