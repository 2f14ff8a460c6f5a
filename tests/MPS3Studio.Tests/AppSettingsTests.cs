/*
 * Tests of the user's settings file: choices saved now come back at the next start, and a corrupt
 * file gives the defaults. The user's own settings file is put back as it was.
 */
using MPS3Studio.Services;
using Xunit;

namespace MPS3Studio.Tests;

public sealed class AppSettingsTests
{
    private static readonly string SettingsPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MPS3Studio", "settings.json");

    [Fact]
    public void SavedChoicesComeBackAndACorruptFileGivesTheDefaults()
    {
        byte[]? users = File.Exists(SettingsPath) ? File.ReadAllBytes(SettingsPath) : null;
        try
        {
            AppSettings.SaveLanguage("en");
            AppSettings.SaveUpdatePreference(false);
            byte[] saved = File.ReadAllBytes(SettingsPath);

            File.WriteAllText(SettingsPath, "{ \"Language\": ");
            AppSettings.Load();
            Assert.Equal("ru", AppSettings.Language);
            Assert.True(AppSettings.CheckForUpdates);

            File.WriteAllBytes(SettingsPath, saved);
            AppSettings.Load();
            Assert.Equal("en", AppSettings.Language);
            Assert.False(AppSettings.CheckForUpdates);
        }
        finally
        {
            if (users is null)
                File.Delete(SettingsPath);
            else
                File.WriteAllBytes(SettingsPath, users);
        }
    }
}
