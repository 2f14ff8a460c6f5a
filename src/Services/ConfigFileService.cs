/*
 * Loads a coding file with a .kon or .cuf extension into an in-memory buffer. A leading UTF-8
 * byte-order mark decides where the two duplicated 512-byte blocks and the four-character checksum
 * field sit, and files whose blocks differ or whose checksum field is not hex are refused. Bit
 * fields are read by decoding the hex text at the start of block one into bytes; writes re-encode
 * that text, copy block one over block two and recompute the checksum. Saving stamps the current
 * time into the header, rechecks the blocks, refreshes the checksum, writes the file and reads it
 * back to confirm the stored checksum.
 */
using System.IO;
using System.Text;
using MPS3Studio.Definitions;
using MPS3Studio.Helpers;

namespace MPS3Studio.Services
{
    public class ConfigFileService
    {
        /// <summary>
        /// Only the first 180 ASCII hex characters of a block are editable, which is at most 90
        /// decoded bytes. The rest of the 512-byte block is copied but never decoded.
        /// </summary>
        private const int EditableAsciiLength = 180;
        private const int DuplicateBlockLength = 512;
        private const int CrcTextLength = 4;
        /// <summary>
        /// Offsets for files that start with the three-byte BOM are the plain offsets plus 3, for
        /// example 200 + 3 = 203. Each region starts 512 bytes after the previous one: 203 + 512 =
        /// 715 and 715 + 512 = 1227.
        /// </summary>
        private const int DuplicateBlockUtf8BomOffset = 203;
        private const int DuplicateBlock2Utf8BomOffset = 715;
        private const int CrcUtf8BomOffset = 1227;
        private const int DuplicateBlockOffset = 200;
        private const int DuplicateBlock2Offset = 712;
        private const int CrcOffset = 1224;
        private static readonly byte[] Utf8BomPrefix = { 0xEF, 0xBB, 0xBF };

        /// <summary>
        /// HeaderShift is added to the fixed header positions of the timestamp, VIN and Id. It is 0
        /// with a BOM and -3 without, so the VIN starts at byte 5 or at byte 2.
        /// </summary>
        private readonly record struct FileLayout(int Block1Offset, int Block2Offset, int CrcOffset, int HeaderShift);

        /// <summary>
        /// Set together with Buffer by Load; every offset-based member reads it.
        /// </summary>
        private FileLayout _layout;

        public byte[] Buffer { get; private set; } = Array.Empty<byte>();
        public string LoadedPath { get; private set; } = string.Empty;
        public string TableTitle { get; private set; } = string.Empty;

        public void Load(string path)
        {
            var ext = Path.GetExtension(path).ToLowerInvariant();
            if (ext is not ".kon" and not ".cuf")
                throw new InvalidDataException("Поддерживаются только .kon и .cuf");

            // The layout is detected and validated before any property is assigned, so a file that
            // fails validation leaves the previously loaded buffer, path and layout untouched.
            var data = File.ReadAllBytes(path);
            var layout = DetectLayout(data);
            Buffer = data;
            _layout = layout;
            LoadedPath = path;
            TableTitle = ext == ".kon" ? "Variant Coding" : "Custom Coding";
        }

        public void Save(string? pathOverride = null)
        {
            if (Buffer.Length == 0)
                throw new InvalidOperationException("Файл не загружен");

            // The timestamp lies in the header, at bytes 80–95 or 83–98, which is before either
            // block. Writing it therefore affects neither the block comparison nor the checksum.
            UpdateSaveTimestamp();
            // If the blocks have drifted apart, this throws InvalidDataException and nothing is
            // written.
            EnsureDuplicateBlocksMatch(Buffer, _layout);

            UpdateCrc();
            var target = pathOverride ?? LoadedPath;
            File.WriteAllBytes(target, Buffer);
            // Reads the written file back, detects its layout again and recomputes the checksum
            // independently of the buffer. It throws if the stored text differs.
            VerifySavedFileCrc(target);
        }

        private void UpdateSaveTimestamp()
        {
            // Дата и время сохранения записываются как 12 ASCII-символов YYYYMMDDhhmm.
            var timestamp = DateTime.Now.ToString("yyyyMMddHHmm");
            // The timestamp goes at byte 83 with a BOM and byte 80 without. The write is skipped
            // when the buffer is too short to hold all twelve characters.
            var offset = KonOffsets.SAVE_TIME_OFFSET + _layout.HeaderShift;
            if (Buffer.Length >= offset + KonOffsets.SAVE_TIME_LENGTH)
                Array.Copy(Encoding.ASCII.GetBytes(timestamp), 0, Buffer, offset, KonOffsets.SAVE_TIME_LENGTH);
        }


        public int ReadFieldFromBlock1(int bitOffset, int bitLength)
        {
            // The hex text of block one is decoded into bytes before BitField reads it, so
            // bitOffset counts bits within the decoded bytes, not within the ASCII characters.
            var block = DecodeAsciiBlock(_layout.Block1Offset, EditableAsciiLength);
            return BitField.ReadBits(block, bitOffset, bitLength);
        }

        public void WriteFieldToBothBlocks(int bitOffset, int bitLength, int value)
        {
            EnsureLoaded();
            var block = DecodeAsciiBlock(_layout.Block1Offset, EditableAsciiLength);
            BitField.WriteBits(block, bitOffset, bitLength, value);
            // Re-encoding always writes uppercase hex, so a block stored in lowercase changes its
            // text even where the bit value did not.
            EncodeAsciiBlockBack(_layout.Block1Offset, block);
            // Copying all 512 bytes keeps block two identical to block one.
            // EnsureDuplicateBlocksMatch, called by UpdateCrc and Save, requires this.
            Buffer.AsSpan(_layout.Block1Offset, DuplicateBlockLength).CopyTo(Buffer.AsSpan(_layout.Block2Offset, DuplicateBlockLength));
            UpdateCrc();
        }

        public string ReadVin()
        {
            var start = KonOffsets.VIN_OFFSET + _layout.HeaderShift;
            // Reads up to 17 ASCII characters, fewer when the buffer ends sooner, and drops
            // trailing NUL padding. An empty buffer gives an empty string.
            var available = Math.Max(0, Math.Min(KonOffsets.VIN_LENGTH, Buffer.Length - start));
            if (available <= 0)
                return string.Empty;
            return Encoding.ASCII.GetString(Buffer, start, available).TrimEnd('\0');
        }

        public string ReadId()
        {
            // Reads up to 8 characters at byte 165 with a BOM or 162 without, with the same
            // shortening and NUL trimming as ReadVin.
            var start = KonOffsets.ECU_ID_OFFSET + _layout.HeaderShift;
            var available = Math.Max(0, Math.Min(KonOffsets.ECU_ID_LENGTH, Buffer.Length - start));
            if (available <= 0)
                return string.Empty;
            return Encoding.ASCII.GetString(Buffer, start, available).TrimEnd('\0');
        }

        public string ReadCrc()
        {
            var crcLength = Math.Max(0, Math.Min(CrcTextLength, Buffer.Length - _layout.CrcOffset));
            if (crcLength <= 0)
                return string.Empty;
            // Trailing NULs, spaces and line breaks are removed and the text is uppercased, so it
            // matches the X4 form that UpdateCrc writes.
            return Encoding.ASCII.GetString(Buffer, _layout.CrcOffset, crcLength).TrimEnd('\0', ' ', '\r', '\n').ToUpperInvariant();
        }

        public void UpdateCrc()
        {
            EnsureLoaded();
            EnsureDuplicateBlocksMatch(Buffer, _layout);
            // The checksum covers all 512 bytes of block one only. Block two is not hashed, but it
            // must equal block one before any checksum is written.
            var crc = Crc16.ComputeX25(Buffer.AsSpan(_layout.Block1Offset, DuplicateBlockLength));
            // Formats as four uppercase hex digits, for example 0x1A2B becomes "1A2B", and
            // overwrites the four-character field in place.
            var text = crc.ToString("X4");
            Encoding.ASCII.GetBytes(text, Buffer.AsSpan(_layout.CrcOffset, CrcTextLength));
        }

        public ReadOnlyMemory<byte> GetHexWindow(int start, int length)
        {
            // Both values are clamped to the buffer. With 1000 bytes, start 990 and length 50 give
            // a 10-byte window, and a negative start becomes 0.
            start = Math.Clamp(start, 0, Buffer.Length);
            length = Math.Clamp(length, 0, Buffer.Length - start);
            return new ReadOnlyMemory<byte>(Buffer, start, length);
        }

        private static int FromHexNibble(byte c)
        {
            // Accepts upper- and lowercase digits, so 'b' and 'B' both give 11. Any other byte
            // throws.
            if (c is >= (byte)'0' and <= (byte)'9') return c - (byte)'0';
            if (c is >= (byte)'A' and <= (byte)'F') return c - (byte)'A' + 10;
            if (c is >= (byte)'a' and <= (byte)'f') return c - (byte)'a' + 10;
            throw new InvalidDataException($"Недопустимый ASCII HEX-символ 0x{c:X2} в блоке кодинга.");
        }

        private static byte HexPairToByte(byte hiAscii, byte loAscii)
        {
            var hi = FromHexNibble(hiAscii);
            var lo = FromHexNibble(loAscii);
            // For example, '4' and 'F' give (4 << 4) | 15 = 0x4F.
            return (byte)((hi << 4) | lo);
        }

        /// <summary>
        /// Maps 0–15 to '0'–'9' and then 'A'–'F', so the output is always uppercase. n must already
        /// be masked to four bits.
        /// </summary>
        private static byte NibbleToAsciiUpper(int n) => (byte)(n < 10 ? '0' + n : 'A' + (n - 10));

        private static void ByteToHexPair(byte value, Span<byte> destination)
        {
            destination[0] = NibbleToAsciiUpper((value >> 4) & 0x0F);
            destination[1] = NibbleToAsciiUpper(value & 0x0F);
        }

        private byte[] DecodeAsciiBlock(int blockOffset, int blockAsciiLength)
        {
            // The whole 180-character region must lie inside the buffer; otherwise the block is
            // not decoded at all.
            var availableLength = Math.Max(0, Math.Min(blockAsciiLength, Buffer.Length - blockOffset));
            if (availableLength != blockAsciiLength)
                throw new InvalidDataException("Редактируемая область блока кодинга имеет недостаточную длину.");

            // The hex text ends at the first pair of spaces. Spaces at character 100 give 50
            // decoded bytes, and a region with no double space gives all 90.
            var decodedLength = FindEncodedHexLength(blockOffset, availableLength) / 2;
            var outBytes = new byte[decodedLength];
            for (var i = 0; i < decodedLength; i++)
            {
                var charOffset = blockOffset + i * 2;
                outBytes[i] = HexPairToByte(Buffer[charOffset], Buffer[charOffset + 1]);
            }

            return outBytes;
        }

        private int FindEncodedHexLength(int blockOffset, int maximumLength)
        {
            var length = maximumLength;
            // Steps over character pairs; because the maximum length is even, offset + 1 stays
            // inside the region. A non-hex pair before the first double space throws, while the
            // characters after that point are not checked.
            for (var offset = 0; offset < maximumLength; offset += 2)
            {
                var high = Buffer[blockOffset + offset];
                var low = Buffer[blockOffset + offset + 1];
                if (high == (byte)' ' && low == (byte)' ')
                {
                    length = offset;
                    break;
                }

                if (!IsAsciiHex(high) || !IsAsciiHex(low))
                    throw new InvalidDataException($"Недопустимая ASCII HEX-пара 0x{high:X2} 0x{low:X2} в блоке кодинга.");
            }

            return length;
        }

        private void EncodeAsciiBlockBack(int blockOffset, ReadOnlySpan<byte> decoded)
        {
            var availableLength = Math.Max(0, Math.Min(EditableAsciiLength, Buffer.Length - blockOffset));
            // Writes no more pairs than the decoded array holds and at most 90. Characters beyond
            // the decoded length, such as the padding spaces, keep their old values.
            var max = Math.Min(decoded.Length, availableLength / 2);
            for (var i = 0; i < max; i++)
            {
                var charOffset = blockOffset + i * 2;
                ByteToHexPair(decoded[i], Buffer.AsSpan(charOffset, 2));
            }
        }

        public byte[] GetDecodedBlock(int blockNo)
        {
            // Any block number other than 2 selects block one.
            var off = blockNo == 2 ? _layout.Block2Offset : _layout.Block1Offset;
            return DecodeAsciiBlock(off, EditableAsciiLength);
        }

        /// <summary>
        /// Decodes block one on every access, so it throws in the same cases as DecodeAsciiBlock.
        /// </summary>
        public int DecodedBlockByteLength => GetDecodedBlock(1).Length;
        private void EnsureLoaded()
        {
            if (Buffer.Length == 0)
                throw new InvalidOperationException("Файл не загружен.");
        }

        private static FileLayout DetectLayout(ReadOnlySpan<byte> fileData)
        {
            // Only the three exact BOM bytes at the start select the shifted layout. Any other
            // leading bytes are treated as a file without a BOM.
            var layout = fileData.Length >= Utf8BomPrefix.Length &&
                         fileData[0] == Utf8BomPrefix[0] &&
                         fileData[1] == Utf8BomPrefix[1] &&
                         fileData[2] == Utf8BomPrefix[2]
                ? new FileLayout
                {
                    Block1Offset = DuplicateBlockUtf8BomOffset,
                    Block2Offset = DuplicateBlock2Utf8BomOffset,
                    CrcOffset = CrcUtf8BomOffset,
                    HeaderShift = 0
                }
                : new FileLayout
                {
                    Block1Offset = DuplicateBlockOffset,
                    Block2Offset = DuplicateBlock2Offset,
                    CrcOffset = CrcOffset,
                    HeaderShift = -3
                };

            ValidateLayout(fileData, layout);
            return layout;
        }

        private static void ValidateLayout(ReadOnlySpan<byte> fileData, FileLayout layout)
        {
            // Needs at least 1231 bytes with a BOM or 1228 without. That length also guarantees
            // both blocks end before the checksum field.
            if (fileData.Length < layout.CrcOffset + CrcTextLength)
                throw new InvalidDataException("Файл слишком короткий: отсутствуют полные блоки кодинга или поле CRC.");

            var recordedCrc = fileData.Slice(layout.CrcOffset, CrcTextLength);
            for (var i = 0; i < recordedCrc.Length; i++)
                if (!IsAsciiHex(recordedCrc[i]))
                    throw new InvalidDataException("Поле CRC должно содержать четыре ASCII HEX-символа.");

            EnsureDuplicateBlocksMatch(fileData, layout);
        }

        private static void EnsureDuplicateBlocksMatch(ReadOnlySpan<byte> fileData, FileLayout layout)
        {
            var block1 = fileData.Slice(layout.Block1Offset, DuplicateBlockLength);
            var block2 = fileData.Slice(layout.Block2Offset, DuplicateBlockLength);
            // Compares the raw 512-byte blocks byte for byte, so a difference only in hex letter
            // case still counts as a mismatch.
            if (!block1.SequenceEqual(block2))
                throw new InvalidDataException("Дублированные 512-байтные блоки кодинга не совпадают. Сохранение файла заблокировано.");
        }

        private static bool IsAsciiHex(byte value) =>
            value is >= (byte)'0' and <= (byte)'9' or >= (byte)'A' and <= (byte)'F' or >= (byte)'a' and <= (byte)'f';

        private static void VerifySavedFileCrc(string path)
        {
            var fileData = File.ReadAllBytes(path);
            var layout = DetectLayout(fileData);
            var expectedCrc = Crc16.ComputeX25(fileData.AsSpan(layout.Block1Offset, DuplicateBlockLength)).ToString("X4");
            // The comparison is ordinal, so the stored checksum must be uppercase, exactly as
            // UpdateCrc formats it.
            var actualCrc = Encoding.ASCII.GetString(fileData, layout.CrcOffset, CrcTextLength);
            if (!string.Equals(expectedCrc, actualCrc, StringComparison.Ordinal))
                throw new InvalidDataException("Проверка сохранённого файла завершилась ошибкой: CRC не совпадает.");
        }
    }
}
