/*
 * The user's preferences, kept per user as JSON in %AppData%\MPS3Studio\settings.json: the
 * interface language and whether updates are checked at startup. Load reads the file once at
 * startup; each Save method sets its value and writes the file at once, so the choice holds at the
 * next start. A missing or unreadable file gives the defaults, and a failed write keeps the value
 * for this run only.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MPS3Studio.Services;

internal static class AppSettings
{
    private const string DefaultLanguage = "ru";

    private static readonly string SettingsPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MPS3Studio", "settings.json");

    /// <summary>
    /// "ru" or "en"; CodingView starts in Russian only for "ru".
    /// </summary>
    internal static string Language { get; private set; } = DefaultLanguage;

    internal static bool CheckForUpdates { get; private set; } = true;

    private sealed class SettingsFile
    {
        [JsonPropertyName("Language")] public string? Language { get; set; }
        [JsonPropertyName("CheckForUpdates")] public bool CheckForUpdates { get; set; } = true;
    }

    internal static void Load()
    {
        SettingsFile? file = null;
        try
        {
            file = JsonSerializer.Deserialize<SettingsFile>(File.ReadAllBytes(SettingsPath));
        }
        catch
        {
            // Нет файла или он повреждён: действуют значения по умолчанию.
        }

        Language = file?.Language ?? DefaultLanguage;
        CheckForUpdates = file?.CheckForUpdates ?? true;
    }

    internal static void SaveLanguage(string language)
    {
        Language = language;
        Save();
    }

    internal static void SaveUpdatePreference(bool checkForUpdates)
    {
        CheckForUpdates = checkForUpdates;
        Save();
    }

    /// <summary>
    /// Writes both values; a failure is swallowed because the callers are UI handlers and the value
    /// already holds for this run.
    /// </summary>
    private static void Save()
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath)!);
            File.WriteAllBytes(SettingsPath, JsonSerializer.SerializeToUtf8Bytes(
                new SettingsFile { Language = Language, CheckForUpdates = CheckForUpdates }));
        }
        catch
        {
            // Настройка действует до конца сеанса, даже если её не удалось записать.
        }
    }
}
