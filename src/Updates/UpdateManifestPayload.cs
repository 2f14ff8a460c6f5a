/*
 * The update manifest that the server publishes: the offered version, the address of its .zip
 * package, the installer's file name inside that package and the release notes of each version.
 */
using System.Text.Json.Serialization;

namespace MPS3Studio.Updates;

internal sealed class UpdateManifestPayload
{
    [JsonPropertyName("Version")]
    public string Version { get; set; } = string.Empty;

    [JsonPropertyName("PackageUrl")]
    public string PackageUrl { get; set; } = string.Empty;

    [JsonPropertyName("InstallerFile")]
    public string InstallerFile { get; set; } = string.Empty;

    [JsonPropertyName("Releases")]
    public List<UpdateReleaseNote> Releases { get; set; } = new();
}

/// <summary>
/// One release's notes; UpdateAvailableWindow prints the version, a line break and the trimmed
/// Changes.
/// </summary>
internal sealed class UpdateReleaseNote
{
    [JsonPropertyName("Version")]
    public string Version { get; set; } = string.Empty;

    [JsonPropertyName("Changes")]
    public string Changes { get; set; } = string.Empty;
}
