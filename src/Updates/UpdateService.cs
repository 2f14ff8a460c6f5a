/*
 * Checks the update server for a newer version, picks the release notes between the installed and
 * the offered version, downloads the offered .zip package into a new temporary folder with progress,
 * unpacks it and starts the installer found inside. Versions are compared as System.Version.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text.Json;
using MPS3Studio.Services;

namespace MPS3Studio.Updates;

internal sealed class UpdateService : IDisposable
{
    private readonly HttpClient _httpClient;

    /// <summary>
    /// A supplied handler replaces the default one, so tests can serve the manifest and the package.
    /// </summary>
    internal UpdateService(HttpMessageHandler? handler = null)
    {
        _httpClient = handler is null ? new HttpClient() : new HttpClient(handler, disposeHandler: true);
    }

    /// <summary>
    /// Returns the manifest when it offers a version above the installed one and null otherwise; an
    /// error status or a malformed manifest throws.
    /// </summary>
    internal async Task<UpdateManifestPayload?> CheckAsync(CancellationToken cancellationToken)
    {
        using HttpResponseMessage response = await _httpClient.GetAsync(UpdateConfiguration.ManifestUrl, cancellationToken);
        EnsureSuccess(response);
        UpdateManifestPayload? manifest;
        try
        {
            manifest = JsonSerializer.Deserialize<UpdateManifestPayload>(
                await response.Content.ReadAsByteArrayAsync(cancellationToken));
        }
        catch (JsonException)
        {
            throw new InvalidDataException("Описание обновления повреждено.");
        }

        return ParseVersion(manifest?.Version) > ParseVersion(ApplicationVersion.Current) ? manifest : null;
    }

    /// <summary>
    /// The releases above installedVersion and up to the offered version, newest first.
    /// </summary>
    internal IReadOnlyList<UpdateReleaseNote> GetChangesSince(UpdateManifestPayload update, string installedVersion)
    {
        Version installed = ParseVersion(installedVersion);
        Version offered = ParseVersion(update.Version);
        return update.Releases
            .Select(release => (Release: release, Version: ParseVersion(release.Version)))
            .Where(item => item.Version > installed && item.Version <= offered)
            .OrderByDescending(item => item.Version)
            .Select(item => item.Release)
            .ToList();
    }

    /// <summary>
    /// Reports percent up to 100 where the length is known and returns the full path of the
    /// installer; a package without it throws InvalidDataException, and a cancelled download throws
    /// OperationCanceledException.
    /// </summary>
    internal async Task<string> DownloadAndExtractAsync(UpdateManifestPayload update, IProgress<double> progress, CancellationToken cancellationToken)
    {
        string folder = Directory.CreateTempSubdirectory("MPS3Studio-update-").FullName;
        string packagePath = Path.Combine(folder, "update.zip");

        using (HttpResponseMessage response = await _httpClient.GetAsync(update.PackageUrl, HttpCompletionOption.ResponseHeadersRead, cancellationToken))
        {
            EnsureSuccess(response);
            long? length = response.Content.Headers.ContentLength;
            await using Stream source = await response.Content.ReadAsStreamAsync(cancellationToken);
            await using FileStream target = File.Create(packagePath);
            byte[] buffer = new byte[81920];
            long total = 0;
            int read;
            while ((read = await source.ReadAsync(buffer, cancellationToken)) > 0)
            {
                await target.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
                total += read;
                if (length > 0)
                    progress.Report(total * 100.0 / length.Value);
            }
        }

        string extractFolder = Path.Combine(folder, "package");
        ZipFile.ExtractToDirectory(packagePath, extractFolder);
        string installerPath = Path.GetFullPath(Path.Combine(extractFolder, update.InstallerFile));
        if (!File.Exists(installerPath))
            throw new InvalidDataException($"Пакет обновления не содержит файл установщика {update.InstallerFile}.");

        return installerPath;
    }

    internal static void StartInstaller(string path)
    {
        Process.Start(new ProcessStartInfo
        {
            FileName = path,
            UseShellExecute = true
        });
    }

    private static void EnsureSuccess(HttpResponseMessage response)
    {
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"Сервер обновлений ответил кодом {(int)response.StatusCode}.");
    }

    private static Version ParseVersion(string? value) =>
        Version.TryParse(value, out Version? version)
            ? version
            : throw new InvalidDataException($"Некорректный номер версии в описании обновления: {value}.");

    public void Dispose()
    {
        _httpClient.Dispose();
    }
}
