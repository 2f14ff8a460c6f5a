/*
 * Computes CRC-16/X.25: initial value 0xFFFF, reflected polynomial 0x8408 with each byte processed
 * least significant bit first, and a final XOR of 0xFFFF.
 */
namespace MPS3Studio.Helpers;

public static class Crc16
{
    public static ushort ComputeX25(ReadOnlySpan<byte> data)
    {
        ushort crc = 0xFFFF;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
            {
                crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : (crc >> 1));
            }
        }
        return (ushort)(crc ^ 0xFFFF);
    }
}
