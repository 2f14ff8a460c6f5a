/*
 * Tests of the update jobs through a handler that serves a manifest and a zip package made here:
 * the check, the release notes between two versions, the download with its progress and the
 * installer's path, and the packages and answers that are refused.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text;
using MPS3Studio.Updates;
using Xunit;

namespace MPS3Studio.Tests;

public sealed class UpdateServiceTests
{
    /// <summary>
    /// Must equal the PackageUrl written into every manifest below, because Server returns the zip
    /// bytes only for this exact URL.
    /// </summary>
    private const string PackageUrl = "https://updates.example/mps3studio/MPS3Studio-1.2.0.zip";

    /// <summary>
    /// Every request gets the same status code, including the package download. The manifest URL
    /// gets the JSON text, the package URL gets the package bytes (empty when none was given), and
    /// any other URL gets empty content.
    /// </summary>
    private sealed class Server(HttpStatusCode status, string manifest, byte[]? package = null) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            Task.FromResult(new HttpResponseMessage(status)
            {
                Content = request.RequestUri!.AbsoluteUri == UpdateConfiguration.ManifestUrl
                    ? new StringContent(manifest, Encoding.UTF8, "application/json")
                    : new ByteArrayContent(request.RequestUri.AbsoluteUri == PackageUrl ? package ?? [] : [])
            });
    }

    /// <summary>
    /// Records each report at once, unlike Progress&lt;T&gt;, which posts it later.
    /// </summary>
    private sealed class Recorder : IProgress<double>
    {
        public List<double> Values { get; } = [];
        /// <summary>
        /// Values are kept in call order, so the download test can check their order and the last
        /// one.
        /// </summary>
        public void Report(double value) => Values.Add(value);
    }

    /// <summary>
    /// Only the top-level Version changes between tests. The releases are shuffled and include
    /// 0.9.0, 1.0.0 and 1.3.0, which lie outside the range between installed and offered, so
    /// GetChangesSince has entries to drop and an order to fix.
    /// </summary>
    private static string Manifest(string version) =>
        $$"""
        {"Version":"{{version}}","PackageUrl":"{{PackageUrl}}","InstallerFile":"setup.exe","Releases":[
          {"Version":"0.9.0","Changes":"old"},{"Version":"1.1.0","Changes":"b"},{"Version":"1.3.0","Changes":"next"},
          {"Version":"1.0.0","Changes":"installed"},{"Version":"1.2.0","Changes":"c"}]}
        """;

    /// <summary>
    /// The inner using block disposes the archive, which writes the zip's closing records before
    /// ToArray copies the bytes. StreamWriter's default UTF-8 without a byte order mark turns the
    /// 300,000 ASCII characters into exactly 300,000 bytes, the size the download test expects.
    /// </summary>
    private static byte[] Zip(string entryName)
    {
        using var memory = new MemoryStream();
        using (var archive = new ZipArchive(memory, ZipArchiveMode.Create))
        using (var writer = new StreamWriter(archive.CreateEntry(entryName).Open()))
            writer.Write(new string('x', 300_000));
        return memory.ToArray();
    }

    [Fact]
    public async Task Check_OffersOnlyANewerVersion()
    {
        using var newer = new UpdateService(new Server(HttpStatusCode.OK, Manifest("1.2.0")));
        using var current = new UpdateService(new Server(HttpStatusCode.OK, Manifest("1.0.0")));

        Assert.Equal("1.2.0", (await newer.CheckAsync(CancellationToken.None))!.Version);
        Assert.Null(await current.CheckAsync(CancellationToken.None));
    }

    [Fact]
    public async Task Check_ThrowsOnAnErrorStatusOrAMalformedManifest()
    {
        // The 503 case still carries a valid manifest, so the failure can only come from the
        // status code. The truncated JSON case returns 200, so its failure comes from parsing.
        using var failing = new UpdateService(new Server(HttpStatusCode.ServiceUnavailable, Manifest("1.2.0")));
        using var malformed = new UpdateService(new Server(HttpStatusCode.OK, "{\"Version\":"));

        await Assert.ThrowsAsync<HttpRequestException>(() => failing.CheckAsync(CancellationToken.None));
        await Assert.ThrowsAsync<InvalidDataException>(() => malformed.CheckAsync(CancellationToken.None));
    }

    [Fact]
    public async Task ChangesSince_KeepsTheReleasesBetweenTheVersionsNewestFirst()
    {
        using var service = new UpdateService(new Server(HttpStatusCode.OK, Manifest("1.2.0")));
        var update = (await service.CheckAsync(CancellationToken.None))!;

        // Worked case: from 0.9.0, 1.1.0, 1.3.0, 1.0.0, 1.2.0, only 1.1.0 and 1.2.0 lie above
        // 1.0.0 and up to 1.2.0. Sorted newest first, that gives 1.2.0, 1.1.0.
        Assert.Equal(["1.2.0", "1.1.0"], service.GetChangesSince(update, "1.0.0").Select(note => note.Version));
    }

    [Fact]
    public async Task Download_ReportsProgressAndReturnsTheExtractedInstaller()
    {
        using var service = new UpdateService(new Server(HttpStatusCode.OK, Manifest("1.2.0"), Zip("setup.exe")));
        var update = (await service.CheckAsync(CancellationToken.None))!;
        // A Recorder holds every report by the time the await returns.
        var progress = new Recorder();

        string installer = await service.DownloadAndExtractAsync(update, progress, CancellationToken.None);

        Assert.True(Path.IsPathFullyQualified(installer));
        Assert.Equal("setup.exe", Path.GetFileName(installer));
        Assert.Equal(300_000, new FileInfo(installer).Length);
        // The final report must be exactly 100, so progress runs on a percent scale.
        Assert.Equal(100, progress.Values[^1]);
        // The values are non-decreasing only if sorting them changes nothing.
        Assert.Equal(progress.Values.Order(), progress.Values);
        // Deletes the directory two levels above the installer, along with everything under it, so
        // the test leaves no extracted files behind.
        Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(installer))!, recursive: true);
    }

    [Fact]
    public async Task Download_RefusesAPackageWithoutTheInstaller()
    {
        using var service = new UpdateService(new Server(HttpStatusCode.OK, Manifest("1.2.0"), Zip("readme.txt")));
        var update = (await service.CheckAsync(CancellationToken.None))!;

        // The manifest names setup.exe as the installer, but this zip holds only readme.txt.
        await Assert.ThrowsAsync<InvalidDataException>(() => service.DownloadAndExtractAsync(update, new Recorder(), CancellationToken.None));
    }
}
