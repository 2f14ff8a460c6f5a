/*
 * Reads and writes unsigned bit fields packed least significant bit first, where offset 0 is bit 0
 * of byte 0, and a field may span several bytes.
 */
namespace MPS3Studio.Helpers;

public static class BitField
{
    public static int ReadBits(ReadOnlySpan<byte> data, int bitOffset, int bitLength)
    {
        int result = 0;
        int dst = 0;
        int pos = bitOffset;
        while (dst < bitLength)
        {
            int b = pos >> 3;
            int o = pos & 7;
            // Takes as many bits as fit in the current byte: offset 6 with length 5 takes bits 6–7
            // of byte 0, then bits 0–2 of byte 1.
            int n = Math.Min(bitLength - dst, 8 - o);
            int mask = ((1 << n) - 1) << o;
            int chunk = (data[b] & mask) >> o;
            result |= chunk << dst;
            pos += n;
            dst += n;
        }
        return result;
    }

    public static void WriteBits(Span<byte> data, int bitOffset, int bitLength, int value)
    {
        int pos = bitOffset;
        int src = 0;
        while (src < bitLength)
        {
            int b = pos >> 3;
            int o = pos & 7;
            int n = Math.Min(bitLength - src, 8 - o);
            int mask = ((1 << n) - 1) << o;
            int bits = (value >> src) & ((1 << n) - 1);
            // Only the masked bits change, so neighbouring fields that share this byte keep their
            // values.
            data[b] = (byte)((data[b] & ~mask) | ((bits << o) & mask));
            pos += n;
            src += n;
        }
    }
}
