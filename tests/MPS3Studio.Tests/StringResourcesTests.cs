/*
 * Tests of the two string dictionaries: each parses and holds exactly the keys that the code looks
 * up, since a missing or misspelt key makes a window throw, and keeps the {0} placeholder where the
 * code formats one in.
 */
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Xunit;

namespace MPS3Studio.Tests;

public sealed class StringResourcesTests
{
    /// <summary>
    /// The test sorts this list ordinally, so its order doesn't matter; a key the code starts
    /// looking up has to be added here and to both dictionaries.
    /// </summary>
    private static readonly string[] Keys =
    [
        "GridHeader_Parameter", "GridHeader_Value", "Lic_Check_Title", "Lic_Err_Corrupted", "Lic_Err_Customer",
        "Lic_Err_Expired", "Lic_Err_HWFP", "Lic_Err_HWUnavailable", "Lic_Err_HWVersion", "Lic_Err_Import",
        "Lic_Err_InvalidFile", "Lic_Err_IssuedFuture", "Lic_Err_LicenseId", "Lic_Err_NotFound", "Lic_Err_Product",
        "Lic_Err_Read", "Lic_Err_Remove", "Lic_Err_Revoked", "Lic_Err_Signature", "Lic_Err_StorageAccess",
        "Lic_Err_StorageMissing", "Lic_Err_Validation", "Lic_Err_Version", "Lic_Info_Number", "Lic_Info_Owner",
        "Lic_Info_Perpetual", "Lic_Info_Temporary", "Lic_Info_Type", "Lic_Info_Version", "Lic_StatusCopied",
        "Lic_StatusInstalled", "Lic_Status_Developer", "Lic_Sync_StorageError", "Lic_Title", "Tire_Invalid",
        "Title_Table1", "Title_Table2", "Title_Table3", "Unsaved_Message", "Unsaved_Title", "Update_CheckTimeout",
        "Update_Current", "Update_CurrentVersion", "Update_NewVersion", "Update_Title",
    ];

    /// <summary>
    /// These are the keys whose text the code formats with one argument.
    /// </summary>
    private static readonly string[] Formatted =
        ["Lic_Err_Import", "Lic_Err_Remove", "Lic_Err_Read", "Lic_Err_Validation", "Lic_Sync_StorageError", "Unsaved_Message"];

    /// <summary>
    /// CallerFilePath gives this source file's path at compile time, so the dictionaries are read
    /// from src/Resources in the source tree, two folders up, not from the build output.
    /// </summary>
    private static string ResourcesFolder([CallerFilePath] string here = "") =>
        Path.Combine(Path.GetDirectoryName(here)!, "..", "..", "src", "Resources");

    [Theory]
    [InlineData("Strings.ru.xaml")]
    [InlineData("Strings.en.xaml")]
    public void Dictionary_HoldsExactlyTheKeysThatTheCodeLooksUp(string file)
    {
        // This is the XAML namespace of the x:Key attribute that names each entry.
        XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
        // ToDictionary throws on a duplicate key, so a key listed twice in a file fails the test.
        var entries = XDocument.Load(Path.Combine(ResourcesFolder(), file)).Root!.Elements()
            .ToDictionary(element => (string)element.Attribute(x + "Key")!, element => element.Value);

        // Comparing the sorted sequences catches both missing keys and extra ones.
        Assert.Equal(Keys.Order(StringComparer.Ordinal), entries.Keys.Order(StringComparer.Ordinal));
        // Every value must hold visible text.
        Assert.All(entries.Values, value => Assert.False(string.IsNullOrWhiteSpace(value)));
        Assert.All(Formatted, key => Assert.Contains("{0}", entries[key]));
    }
}
