/*
 * Compresses and restores byte arrays in the LZF stream format described below. The compressor
 * walks the input once, hashing the three bytes at each position to find where they were last
 * seen, and emits a back reference for a match of at least three bytes within reach, or else
 * gathers literals that WriteLiterals flushes in runs of up to 32. The decompressor rebuilds the
 * data in a growing list, copying back references from what it has already produced.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TaldeLin.Prancheta.TPInk
{
    /// <summary>
    /// LZF compression of saved ink. The stream is plain LZF: a control byte below 32 is followed by
    /// that many plus one literal bytes; a higher one holds a back reference, its top three bits the
    /// length minus two (7 means another length byte follows) and its low five bits with the next byte
    /// the distance minus one.
    /// </summary>
    public static class LZF
    {
        const int HASH_LOG = 14;
        const int MAX_LITERALS = 32;
        const int MAX_OFFSET = 1 << 13;
        const int MAX_MATCH = 7 + 255 + 2;

        public static byte[] CompressToByteArray(byte[] input)
        {
            // Leaves room for one control byte per 32 literal bytes; the stream grows if more is
            // written.
            MemoryStream output = new MemoryStream(input.Length + input.Length / 16 + 1);
            // Holds each hash's last position plus one, so the zero that a new array starts with
            // means no position yet.
            int[] lastSeen = new int[1 << HASH_LOG];
            int ip = 0;
            int literals = 0;
            while (ip < input.Length)
            {
                int length = 0;
                int offset = 0;
                if (ip + 2 < input.Length)
                {
                    uint triple = (uint)(input[ip] << 16 | input[ip + 1] << 8 | input[ip + 2]);
                    // The top HASH_LOG bits of the product pick one of 16384 slots; different
                    // triples may share a slot, and then the byte comparison below finds fewer
                    // than three matching bytes.
                    int hash = (int)((triple * 2654435761u) >> (32 - HASH_LOG));
                    int candidate = lastSeen[hash] - 1;
                    lastSeen[hash] = ip + 1;
                    // This is the distance minus one, as it is stored; it must fit 13 bits, so the
                    // farthest reach is a distance of 8192.
                    offset = ip - candidate - 1;
                    if (candidate >= 0 && offset < MAX_OFFSET)
                    {
                        int max = Math.Min(MAX_MATCH, input.Length - ip);
                        // The compared bytes may run into the current position itself, which the
                        // decompressor's byte-by-byte copy reproduces.
                        while (length < max && input[candidate + length] == input[ip + length])
                        {
                            length++;
                        }
                    }
                }
                if (length < 3)
                {
                    ip++;
                    if (++literals == MAX_LITERALS)
                    {
                        WriteLiterals(output, input, ip, ref literals);
                    }
                    continue;
                }
                WriteLiterals(output, input, ip, ref literals);
                int code = length - 2;
                // For length 5 at distance 300: code 3 and offset 299 (0x12B) give the bytes 0x61
                // and 0x2B; code is at least 1, so the control byte is at least 32 and never reads
                // as a literal run.
                output.WriteByte((byte)((Math.Min(code, 7) << 5) | (offset >> 8)));
                if (code >= 7)
                {
                    output.WriteByte((byte)(code - 7));
                }
                output.WriteByte((byte)offset);
                // Positions inside the match are skipped without being hashed.
                ip += length;
            }
            WriteLiterals(output, input, ip, ref literals);
            return output.ToArray();
        }

        static void WriteLiterals(MemoryStream output, byte[] input, int end, ref int count)
        {
            if (count > 0)
            {
                output.WriteByte((byte)(count - 1));
                output.Write(input, end - count, count);
                count = 0;
            }
        }

        /// <summary>
        /// Null when the data is not a complete LZF stream.
        /// </summary>
        public static byte[] DeCompressToByteArray(byte[] input)
        {
            List<byte> output = new List<byte>(input.Length * 2);
            int ip = 0;
            while (ip < input.Length)
            {
                int control = input[ip++];
                if (control < 32)
                {
                    if (ip + control + 1 > input.Length)
                    {
                        return null;
                    }
                    for (int end = ip + control + 1; ip < end; ip++)
                    {
                        output.Add(input[ip]);
                    }
                    continue;
                }
                int length = control >> 5;
                if (length == 7 && ip < input.Length)
                {
                    length += input[ip++];
                }
                if (ip >= input.Length)
                {
                    return null;
                }
                // The stored distance minus one is added back: with 0x61, 0x2B and 500 bytes
                // already out, copying starts at index 200.
                int from = output.Count - ((control & 0x1f) << 8 | input[ip++]) - 1;
                if (from < 0)
                {
                    return null;
                }
                // When the distance is shorter than the length, this reads bytes the loop has just
                // added, so distance 1 with length 10 repeats one byte ten times.
                for (int i = 0; i < length + 2; i++)
                {
                    output.Add(output[from + i]);
                }
            }
            return output.ToArray();
        }
    }
}
