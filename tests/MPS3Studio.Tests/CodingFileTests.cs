/*
 * Tests of the coding-file jobs as CodingView joins them: opening a .kon or .cuf file through
 * ConfigFileService and reading each definition of the table that its ID selects, editing fields
 * and the tire circumference, saving, and the files and edits that are refused.
 */
using System.Numerics;
using System.Text;
using MPS3Studio.Definitions;
using MPS3Studio.Helpers;
using MPS3Studio.Models;
using MPS3Studio.Services;
using Xunit;

namespace MPS3Studio.Tests;

/// <summary>
/// Each test instance gets its own temporary folder, created by the field initializer and deleted
/// with all its contents by Dispose, so the files that MakeFile writes never outlive a test.
/// </summary>
public sealed class CodingFileTests : IDisposable
{
    private const string Vin = "JMBXTGF2WDZ012345";
    private readonly string _folder = Directory.CreateTempSubdirectory("mps3studio-tests-").FullName;

    public void Dispose() => Directory.Delete(_folder, recursive: true);

    /// <summary>
    /// 88 bytes whose hex text, 176 characters, fills the start of each 512-character block; the
    /// other 336 characters of each block stay spaces.
    /// </summary>
    private static readonly byte[] Data = Enumerable.Range(0, 88).Select(i => (byte)(i * 37 + 11)).ToArray();

    /// <summary>
    /// Builds a coding file: the VIN, the ID, two equal blocks of hex text ending in spaces and a
    /// four-character CRC text, at the offsets of the layout with or without the BOM.
    /// </summary>
    private string MakeFile(string name, bool bom, string id, string blockText, string crcText = "beef")
    {
        // The offsets below are for the layout with the BOM, and shift keeps every one of them 3
        // lower without it: block 1 at 203 or 200, block 2 at 715 or 712, the CRC text at 1227 or
        // 1224, and a file length of 1231 or 1228 bytes.
        int shift = bom ? 0 : -3;
        // The file starts as all spaces, so every byte that no field covers is padding.
        var file = Enumerable.Repeat((byte)' ', 1231 + shift).ToArray();
        if (bom)
            new byte[] { 0xEF, 0xBB, 0xBF }.CopyTo(file, 0);
        Encoding.ASCII.GetBytes(Vin).CopyTo(file, 5 + shift);
        Encoding.ASCII.GetBytes(id).CopyTo(file, 165 + shift);
        Encoding.ASCII.GetBytes(blockText).CopyTo(file, 203 + shift);
        Encoding.ASCII.GetBytes(blockText).CopyTo(file, 715 + shift);
        Encoding.ASCII.GetBytes(crcText).CopyTo(file, 1227 + shift);
        string path = Path.Combine(_folder, name);
        File.WriteAllBytes(path, file);
        return path;
    }

    /// <summary>
    /// The default ID starts with '8', which TableFor maps to the kon table unless the name ends in
    /// .cuf.
    /// </summary>
    private string MakeFile(string name, bool bom = true, string id = "8A123456") =>
        MakeFile(name, bom, id, Convert.ToHexString(Data));

    /// <summary>
    /// Reads a field least significant bit first straight from the bytes, independently of BitField.
    /// </summary>
    private static int Expected(byte[] data, int bitOffset, int bitLength) =>
        (int)((new BigInteger(data, isUnsigned: true) >> bitOffset) & ((BigInteger.One << bitLength) - 1));

    /// <summary>
    /// Picks the table as CodingView does: a .cuf file takes the cuf table, otherwise the ID's first
    /// character chooses kon ('8') or kon engine ('1').
    /// </summary>
    private static List<ParameterDefinition> TableFor(ConfigFileService svc)
    {
        // These are fresh lists on every call, filled by KonTables.PopulateTables.
        List<ParameterDefinition> kon = [], konEngine = [], cuf = [];
        KonTables.PopulateTables(kon, konEngine, cuf);
        // The title is checked before the ID, so a .cuf file whose ID starts with '8' still gets
        // the cuf table, as case b below shows.
        if (svc.TableTitle == "Custom Coding")
            return cuf;
        return svc.ReadId().StartsWith('8') ? kon : konEngine;
    }

    private static byte[] Slice(byte[] buffer, int offset, int length) => buffer.AsSpan(offset, length).ToArray();

    /// <summary>
    /// Each case gives the file name, whether it has a BOM, the ID, and the size the selected table
    /// must have: 242 kon, 41 cuf and 30 kon engine definitions.
    /// </summary>
    [Theory]
    [InlineData("a.kon", true, "8A123456", 242)]
    [InlineData("b.cuf", false, "8C000001", 41)]
    [InlineData("c.kon", false, "1E000002", 30)]
    public void Open_ReadsHeaderAndEveryDefinitionOfTheSelectedTable(string name, bool bom, string id, int tableSize)
    {
        var svc = new ConfigFileService();
        svc.Load(MakeFile(name, bom, id));

        Assert.Equal(Vin, svc.ReadVin());
        Assert.Equal(id, svc.ReadId());
        // The file holds "beef", so ReadCrc must return the CRC text in upper case.
        Assert.Equal("BEEF", svc.ReadCrc());
        var defs = TableFor(svc);
        Assert.Equal(tableSize, defs.Count);
        // used collects the bits of every definition checked so far.
        var used = BigInteger.Zero;
        foreach (var def in defs)
        {
            // No two definitions share a bit, so setting one never changes another.
            var mask = ((BigInteger.One << def.BitLength) - 1) << def.BitOffset;
            // The message names the index and name of the definition that clashes.
            Assert.True((used & mask).IsZero, $"{def.Index} {def.Name}");
            used |= mask;
            // Both blocks hold Data's hex text, so a field read through the service must match
            // Expected on the raw bytes; offset 3 and length 3, for example, give (Data[0] >> 3) &
            // 7 = (11 >> 3) & 7 = 1.
            Assert.Equal(Expected(Data, def.BitOffset, def.BitLength), svc.ReadFieldFromBlock1(def.BitOffset, def.BitLength));
        }
    }

    [Fact]
    public void Crc16_IsX25()
    {
        // 0x906E is the standard CRC-16/X-25 check value for the ASCII text "123456789".
        Assert.Equal(0x906E, Crc16.ComputeX25("123456789"u8));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Edit_WritesOnlyItsBitsIntoBothBlocksAndRefreshesTheCrc(bool bom)
    {
        // These are the text offsets of the two blocks and of the CRC: 203, 715 and 1227 with the
        // BOM, or 200, 712 and 1224 without it.
        int block1 = bom ? 203 : 200, block2 = block1 + 512, crc = block2 + 512;
        var svc = new ConfigFileService();
        svc.Load(MakeFile("edit.kon", bom));
        // Bits 3-5 of byte 0, between neighbours that share the byte; the row and the picked
        // option are built as CodingView builds them.
        var def = TableFor(svc)[0];
        var row = new ParameterRow { BitOffset = def.BitOffset, BitLength = def.BitLength };
        row.CurrentValue = row.PendingValue = svc.ReadFieldFromBlock1(def.BitOffset, def.BitLength);
        // Taking the first option that differs from the value read makes the write below really
        // change bits, so IsDirty must be true.
        row.PendingValue = def.Options.First(o => o.Value != row.CurrentValue).Value;
        Assert.True(row.IsDirty);

        svc.WriteFieldToBothBlocks(row.BitOffset, row.BitLength, row.PendingValue);

        var after = svc.GetDecodedBlock(1);
        Assert.Equal(row.PendingValue, svc.ReadFieldFromBlock1(def.BitOffset, def.BitLength));
        var mask = ((BigInteger.One << def.BitLength) - 1) << def.BitOffset;
        // Clearing the field's bits on both sides shows that every other bit of the decoded block,
        // its neighbours in byte 0 included, still equals Data.
        Assert.Equal(new BigInteger(Data, isUnsigned: true) & ~mask, new BigInteger(after, isUnsigned: true) & ~mask);
        // After the write, the two 512-character texts must be identical byte for byte.
        Assert.Equal(Slice(svc.Buffer, block1, 512), Slice(svc.Buffer, block2, 512));
        // The refreshed CRC must be the X-25 CRC of block 1's 512 text bytes, written as four
        // upper-case hex digits.
        Assert.Equal(Crc16.ComputeX25(Slice(svc.Buffer, block1, 512)).ToString("X4"), svc.ReadCrc());
        Assert.Equal(svc.ReadCrc(), Encoding.ASCII.GetString(svc.Buffer, crc, 4));
    }

    [Fact]
    public void Edit_TireCircumferenceGoesHighByteFirst()
    {
        var svc = new ConfigFileService();
        svc.Load(MakeFile("tire.kon"));
        // CodingView.WriteTireMm for the kon table: bytes 30 and 31 of block 1.
        const int mm = 1950;
        // 1950 is 0x079E, so byte 30 (bit offset 240) gets 0x07 and byte 31 (bit offset 248) gets
        // 0x9E.
        svc.WriteFieldToBothBlocks(30 * 8, 8, (mm >> 8) & 0xFF);
        svc.WriteFieldToBothBlocks(31 * 8, 8, mm & 0xFF);

        var block = svc.GetDecodedBlock(1);
        Assert.Equal(new byte[] { 0x07, 0x9E }, block[30..32]);
        Assert.Equal(block, svc.GetDecodedBlock(2));
        // Shifting the high byte left by 8 and ORing in the low byte gives 1950 back.
        Assert.Equal(mm, (svc.ReadFieldFromBlock1(30 * 8, 8) << 8) | svc.ReadFieldFromBlock1(31 * 8, 8));
    }

    /// <summary>
    /// The first case saves in place with the BOM; the second saves as a second file without the
    /// BOM.
    /// </summary>
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void SaveAndSaveAs_StampTheTimeAndWriteAVerifiedCrc(bool bom, bool saveAs)
    {
        string path = MakeFile("save.kon", bom);
        string target = saveAs ? Path.Combine(_folder, "copy.kon") : path;
        var svc = new ConfigFileService();
        svc.Load(path);
        // Writing 11 into 4 bits at offset 24 sets the low four bits of decoded byte 3, a change
        // the reopened file must keep.
        svc.WriteFieldToBothBlocks(24, 4, 11);
        // The time is written in fixed-width digits down to the minute, so ordinal string order
        // matches time order, and the stamp must fall between the readings taken before and after
        // Save.
        string before = DateTime.Now.ToString("yyyyMMddHHmm");

        svc.Save(saveAs ? target : null);

        string after = DateTime.Now.ToString("yyyyMMddHHmm");
        var reopened = new ConfigFileService();
        reopened.Load(target);
        var bytes = File.ReadAllBytes(target);
        // The stamp is twelve characters long and starts at 83 with the BOM or at 80 without it.
        string stamp = Encoding.ASCII.GetString(bytes, bom ? 83 : 80, 12);
        Assert.InRange(string.CompareOrdinal(stamp, before), 0, int.MaxValue);
        Assert.InRange(string.CompareOrdinal(stamp, after), int.MinValue, 0);
        // The reopened CRC must be the X-25 CRC of the saved block 1, so Save rewrote the CRC
        // after the edit.
        Assert.Equal(Crc16.ComputeX25(Slice(bytes, bom ? 203 : 200, 512)).ToString("X4"), reopened.ReadCrc());
        Assert.Equal(11, reopened.ReadFieldFromBlock1(24, 4));
        // After SaveAs, the source file still ends in its original lower-case CRC text, so it was
        // not rewritten.
        if (saveAs)
            Assert.EndsWith("beef", Encoding.ASCII.GetString(File.ReadAllBytes(path)));
    }

    [Fact]
    public void Load_RefusesBadFiles()
    {
        var svc = new ConfigFileService();
        string hex = Convert.ToHexString(Data);
        Assert.Throws<InvalidDataException>(() => svc.Load(Path.Combine(_folder, "x.txt")));

        string shortFile = Path.Combine(_folder, "short.kon");
        // 1227 zero bytes are one short of the 1228 bytes that the layout without the BOM needs.
        File.WriteAllBytes(shortFile, new byte[1227]);
        Assert.Throws<InvalidDataException>(() => svc.Load(shortFile));

        // The CRC text "12G4" holds a character that is not a hex digit.
        Assert.Throws<InvalidDataException>(() => svc.Load(MakeFile("crc.kon", true, "8A", hex, "12G4")));

        string differing = MakeFile("diff.kon");
        var bytes = File.ReadAllBytes(differing);
        // Character 300 of block 2 with the BOM lies in the space padding after the hex text, so
        // an 'X' there is enough to make the blocks differ.
        bytes[715 + 300] = (byte)'X';
        File.WriteAllBytes(differing, bytes);
        Assert.Throws<InvalidDataException>(() => svc.Load(differing));
        // The same service refused every load above, and none of them left a path behind.
        Assert.Empty(svc.LoadedPath);
    }

    [Fact]
    public void Save_RefusesDifferingBlocksAndLeavesTheFile()
    {
        string path = MakeFile("keep.kon");
        var original = File.ReadAllBytes(path);
        var svc = new ConfigFileService();
        svc.Load(path);
        // Writing straight into Buffer at character 100 of block 2 makes the blocks differ without
        // going through WriteFieldToBothBlocks.
        svc.Buffer[715 + 100] = (byte)'Z';

        Assert.Throws<InvalidDataException>(() => svc.Save());
        // The file on disk keeps every byte it had before the refused Save.
        Assert.Equal(original, File.ReadAllBytes(path));
    }

    [Fact]
    public void Read_RefusesANonHexPairInTheEditableText()
    {
        var svc = new ConfigFileService();
        // "G2" replaces the third hex pair, byte 2, while the pair for byte 0 stays valid.
        svc.Load(MakeFile("nonhex.kon", true, "8A", "0A1BG2" + Convert.ToHexString(Data)[6..]));

        // A read of byte 0 alone still throws, so the check covers more than the pair the read
        // needs, and a write is refused in the same way.
        Assert.Throws<InvalidDataException>(() => svc.ReadFieldFromBlock1(0, 8));
        Assert.Throws<InvalidDataException>(() => svc.WriteFieldToBothBlocks(0, 8, 1));
    }
}
