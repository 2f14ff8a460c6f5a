/*
 * Keeps an in-memory set of revoked licence GUIDs backed by a signed list cached on disk, plus a
 * machine-scoped record that ties the current application version to the exact list it was checked
 * against. RevocationService loads the cache in its constructor. TryRefreshAsync downloads a list,
 * verifies its ECDSA signature over a canonical text form, refuses lower list versions, writes the
 * bytes to the cache and only then swaps the in-memory state. RevocationSyncState reads the
 * service's HasValidCachedList, CurrentListVersion and CurrentListHash, so
 * TryAuthorizeCurrentRelease must follow a successful load or refresh, and
 * IsCurrentReleaseAuthorized turns false as soon as the list changes.
 */
using System.Globalization;
using System.IO;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Linq;
using MPS3Studio.Services;

namespace MPS3Studio.Security;

/// <summary>
/// Stores and checks a DPAPI-protected record saying which list version and list hash this
/// application version was last authorized against.
/// </summary>
internal static class RevocationSyncState
{
    private const int SchemaVersion = 1;
    private const string ProductName = "MPS3Studio";
    /// <summary>
    /// The same entropy must be passed to Protect and Unprotect; a blob protected with other
    /// entropy fails to unprotect, which counts as not authorized.
    /// </summary>
    private static readonly byte[] Entropy = System.Text.Encoding.UTF8.GetBytes("MPS3Studio-Revocation-Sync-V1");
    /// <summary>
    /// Lives in the machine-wide folder the service also uses for its cache, so the record is
    /// shared by all users.
    /// </summary>
    private static readonly string StatePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "MPS3Studio", "revocation-sync.state");

    private sealed class SyncState
    {
        public int SchemaVersion { get; set; }
        public string Product { get; set; } = string.Empty;
        public string ApplicationVersion { get; set; } = string.Empty;
        public long ListVersion { get; set; }
        public string ListSha256 { get; set; } = string.Empty;
        public System.DateTime SynchronizedAtUtc { get; set; }
    }

    internal static bool IsCurrentReleaseAuthorized(RevocationService service)
    {
        // Without a verified list in memory there is nothing to compare against, so the record is
        // not read at all.
        if (!service.HasValidCachedList)
        {
            return false;
        }

        try
        {
            byte[] protectedBytes = System.IO.File.ReadAllBytes(StatePath);
            // LocalMachine scope lets any account on this machine unprotect the record, but a copy
            // taken to another machine fails and lands in the catch.
            byte[] bytes = System.Security.Cryptography.ProtectedData.Unprotect(protectedBytes, Entropy, System.Security.Cryptography.DataProtectionScope.LocalMachine);
            SyncState? state = System.Text.Json.JsonSerializer.Deserialize<SyncState>(bytes);
            // Every field must match exactly: a new application version, a different ListVersion,
            // or the same version with different bytes (a different hash) all give false until
            // TryAuthorizeCurrentRelease runs again. SynchronizedAtUtc is written but never
            // checked.
            return state is not null
                && state.SchemaVersion == SchemaVersion
                && string.Equals(state.Product, ProductName, System.StringComparison.Ordinal)
                && string.Equals(state.ApplicationVersion, ApplicationVersion.Current, System.StringComparison.Ordinal)
                && state.ListVersion == service.CurrentListVersion
                && string.Equals(state.ListSha256, service.CurrentListHash, System.StringComparison.Ordinal);
        }
        catch
        {
            // A missing file, failed decryption or bad JSON all mean not authorized rather than an
            // error.
            return false;
        }
    }

    /// <summary>
    /// Binds the current application version to the list the service now holds; on failure returns
    /// false with the exception message in error.
    /// </summary>
    internal static bool TryAuthorizeCurrentRelease(RevocationService service, out string error)
    {
        error = string.Empty;
        if (!service.HasValidCachedList)
        {
            error = "Подписанный список отозванных лицензий не сохранён.";
            return false;
        }

        try
        {
            SyncState state = new()
            {
                SchemaVersion = SchemaVersion,
                Product = ProductName,
                ApplicationVersion = ApplicationVersion.Current,
                ListVersion = service.CurrentListVersion,
                ListSha256 = service.CurrentListHash,
                SynchronizedAtUtc = DateTime.UtcNow
            };
            byte[] bytes = System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(state);
            byte[] protectedBytes = System.Security.Cryptography.ProtectedData.Protect(bytes, Entropy, System.Security.Cryptography.DataProtectionScope.LocalMachine);
            // The record is written to a temporary file and then swapped in, so StatePath never
            // holds a half-written record.
            string temporaryPath = StatePath + ".tmp";
            string backupPath = StatePath + ".bak";
            System.IO.File.WriteAllBytes(temporaryPath, protectedBytes);
            if (System.IO.File.Exists(StatePath))
            {
                // File.Replace keeps the old record at backupPath; clearing the backup before and
                // after leaves only the new record.
                TryDelete(backupPath);
                System.IO.File.Replace(temporaryPath, StatePath, backupPath, ignoreMetadataErrors: true);
                TryDelete(backupPath);
            }
            else
            {
                // On the first write there is no target for File.Replace, so a plain move is used.
                System.IO.File.Move(temporaryPath, StatePath);
            }

            return true;
        }
        catch (System.Exception ex)
        {
            error = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Failures are swallowed so that cleanup never turns a successful write into an error.
    /// </summary>
    private static void TryDelete(string path)
    {
        try
        {
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }
        catch
        {
        }
    }
}

/// <summary>
/// GeneratedAtUtc stays text and the IDs stay strings until TryParseAndVerifySignedList normalizes
/// them.
/// </summary>
internal sealed class RevocationListPayload
{
    [JsonPropertyName("SchemaVersion")]
    public int SchemaVersion { get; set; }

    [JsonPropertyName("Product")]
    public string Product { get; set; } = string.Empty;

    [JsonPropertyName("ListVersion")]
    public long ListVersion { get; set; }

    [JsonPropertyName("GeneratedAtUtc")]
    public string GeneratedAtUtc { get; set; } = string.Empty;

    [JsonPropertyName("RevokedLicenseIds")]
    public List<string> RevokedLicenseIds { get; set; } = new();
}

/// <summary>
/// The signature covers the canonical form built by BuildCanonicalPayload, not the JSON bytes, and
/// is Base64 of a DER-encoded ECDSA signature.
/// </summary>
internal sealed class SignedRevocationList
{
    [JsonPropertyName("Payload")]
    public RevocationListPayload Payload { get; set; } = new();

    [JsonPropertyName("Signature")]
    public string SignatureBase64 { get; set; } = string.Empty;
}

/// <summary>
/// _sync guards the GUID set and the version and hash properties, which a load or refresh replaces
/// together.
/// </summary>
internal sealed class RevocationService : IRevocationService, IDisposable
{
    private const string ProductName = "MPS3Studio";
    private const int SupportedSchemaVersion = 1;
    /// <summary>
    /// Every list, whether read from disk or downloaded, must verify against this key.
    /// </summary>
    private const string ProviderPublicKeyPem = "-----BEGIN PUBLIC KEY-----\nMFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAE6OnlNLwHx9r0dfyXyY7gV1t0uTM4\nPmrjbUAPyhCmxt8THMkK8iU4iPS5Epsrvf3PrSIp5z3E0MEIak6ff+DPEQ==\n-----END PUBLIC KEY-----";

    private static readonly string StorageDirectory = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
        "MPS3Studio");

    private static readonly string CachePath = Path.Combine(StorageDirectory, "revocations.kcsrev");
    private static readonly string TemporaryCachePath = CachePath + ".tmp";
    private static readonly string BackupCachePath = CachePath + ".bak";

    private readonly HttpClient _httpClient;
    private readonly object _sync = new();
    /// <summary>
    /// Stored as GUIDs, so lookups ignore the casing and formatting of the input string.
    /// </summary>
    private readonly HashSet<Guid> _revoked = new();
    /// <summary>
    /// A refresh with a lower version is refused; an equal version is accepted.
    /// </summary>
    private long _highestListVersion;

    internal bool HasValidCachedList { get; private set; }
    internal long CurrentListVersion { get; private set; }
    /// <summary>
    /// Uppercase hex SHA-256 of the exact cached bytes, so even reformatted JSON with the same
    /// content gives a new hash.
    /// </summary>
    internal string CurrentListHash { get; private set; } = string.Empty;

    internal RevocationService(HttpMessageHandler? handler = null)
    {
        // A supplied handler replaces the default one that checks certificate revocation; the
        // cache is loaded synchronously before the constructor returns.
        _httpClient = handler is null ? CreateHttpClient() : new HttpClient(handler, disposeHandler: true);
        LoadCachedList();
    }

    public bool IsRevoked(string licenseId)
    {
        // Guid.Empty can never be in the set, because ParseCanonicalLicenseId rejects any list
        // that contains it.
        if (!Guid.TryParse(licenseId, out Guid guid) || guid == Guid.Empty)
        {
            return false;
        }

        lock (_sync)
        {
            return _revoked.Contains(guid);
        }
    }

    /// <summary>
    /// Returns true only when both the cache file and memory were updated; the caught exception
    /// types give false, and any other exception propagates.
    /// </summary>
    public async Task<bool> TryRefreshAsync(CancellationToken cancellationToken)
    {
        try
        {
            using HttpRequestMessage request = new(HttpMethod.Get, BuildUncachedEndpoint());
            // These headers and the random nonce in the URL keep intermediaries from serving a
            // stale list.
            request.Headers.CacheControl = new CacheControlHeaderValue
            {
                NoCache = true,
                NoStore = true
            };
            using HttpResponseMessage response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            // A declared length over 1 MiB is rejected early; a missing length makes this
            // comparison false, so ReadLimitedAsync enforces the same cap while reading.
            if (!response.IsSuccessStatusCode || response.Content.Headers.ContentLength > 1_048_576)
            {
                return false;
            }

            byte[] body = await ReadLimitedAsync(response.Content, cancellationToken);
            if (!TryParseAndVerifySignedList(body, ProviderPublicKeyPem, out SignedRevocationList? signedList)
                || signedList is null)
            {
                return false;
            }

            lock (_sync)
            {
                // With version 7 held, a validly signed version 6 is refused, while another
                // version 7 is accepted and replaces the set.
                if (signedList.Payload.ListVersion < _highestListVersion)
                {
                    return false;
                }

                // The disk write comes before the memory update, so memory never holds a list
                // whose bytes are not in the cache; doing both under the lock that checked the
                // version keeps a concurrent older list from overwriting a newer one.
                if (!TryWriteCacheAtomically(body))
                {
                    return false;
                }

                // The set is replaced, not merged, so licences dropped from the new list stop
                // being reported as revoked.
                _revoked.Clear();
                AddEntries(signedList.Payload);
                _highestListVersion = signedList.Payload.ListVersion;
                CurrentListVersion = signedList.Payload.ListVersion;
                // This hashes the same bytes just written to the cache, so it equals what
                // LoadCachedList computes on the next start.
                CurrentListHash = Convert.ToHexString(SHA256.HashData(body));
                HasValidCachedList = true;
            }

            return true;
        }
        catch (OperationCanceledException)
        {
            return false;
        }
        catch (HttpRequestException)
        {
            return false;
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
        catch (InvalidDataException)
        {
            return false;
        }
    }

    private static Uri BuildUncachedEndpoint()
    {
        UriBuilder builder = new("https://updates.example/mps3studio/revocations.json");
        // UriBuilder.Query keeps its leading '?', which is stripped before the query is
        // reassigned; the fixed endpoint has no query, so the result is just '?version=…&nonce='
        // followed by 32 hex digits.
        string separator = string.IsNullOrEmpty(builder.Query) ? string.Empty : builder.Query.TrimStart('?') + "&";
        builder.Query = $"{separator}version={Uri.EscapeDataString(ApplicationVersion.Current)}&nonce={Guid.NewGuid():N}";
        return builder.Uri;
    }

    private static HttpClient CreateHttpClient()
    {
        HttpClientHandler handler = new()
        {
            CheckCertificateRevocationList = true
        };
        return new HttpClient(handler, disposeHandler: true);
    }

    /// <summary>
    /// Applies the same verification as a download; an absent, unverifiable or unreadable file
    /// leaves HasValidCachedList false.
    /// </summary>
    private void LoadCachedList()
    {
        try
        {
            if (!File.Exists(CachePath))
            {
                return;
            }

            byte[] body = File.ReadAllBytes(CachePath);
            if (!TryParseAndVerifySignedList(body, ProviderPublicKeyPem, out SignedRevocationList? signedList)
                || signedList is null)
            {
                return;
            }

            lock (_sync)
            {
                _revoked.Clear();
                AddEntries(signedList.Payload);
                _highestListVersion = signedList.Payload.ListVersion;
                CurrentListVersion = signedList.Payload.ListVersion;
                CurrentListHash = Convert.ToHexString(SHA256.HashData(body));
                HasValidCachedList = true;
            }
        }
        catch
        {
            // Ignore corrupted local cache. A valid server response can replace it.
        }
    }

    /// <summary>
    /// Deserializes, validates and verifies, then normalizes the payload in place so callers get
    /// lowercase, deduplicated, ordinally sorted IDs; on any parse, format or crypto failure it
    /// returns false with list null.
    /// </summary>
    internal static bool TryParseAndVerifySignedList(byte[] body, string publicKeyPem, out SignedRevocationList? list)
    {
        list = null;
        try
        {
            SignedRevocationList? document = JsonSerializer.Deserialize<SignedRevocationList>(body);
            // Validation comes before the signature check, so malformed IDs or timestamps are
            // rejected before any cryptographic work.
            if (document is null || !TryValidatePayload(document.Payload, out _))
            {
                return false;
            }

            byte[] signature = Convert.FromBase64String(document.SignatureBase64);
            // Because the signature covers canonical text, JSON whitespace, property order and ID
            // casing can vary without breaking it.
            byte[] payload = BuildCanonicalPayload(document.Payload);
            using ECDsa publicKey = ECDsa.Create();
            publicKey.ImportFromPem(publicKeyPem);
            // Expects the DER sequence encoding, not the fixed-length r||s form.
            if (!publicKey.VerifyData(payload, signature, HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence))
            {
                return false;
            }

            // AddEntries relies on these normalized IDs parsing as GUIDs.
            document.Payload.GeneratedAtUtc = NormalizeGeneratedAtUtc(document.Payload.GeneratedAtUtc);
            document.Payload.RevokedLicenseIds = document.Payload.RevokedLicenseIds
                .Select(ParseCanonicalLicenseId)
                .Distinct(StringComparer.Ordinal)
                .OrderBy(value => value, StringComparer.Ordinal)
                .ToList();

            list = document;
            return true;
        }
        catch (JsonException)
        {
            return false;
        }
        catch (FormatException)
        {
            return false;
        }
        catch (CryptographicException)
        {
            return false;
        }
        catch (InvalidDataException)
        {
            return false;
        }
    }

    private static bool TryValidatePayload(RevocationListPayload payload, out string reason)
    {
        reason = string.Empty;
        try
        {
            if (payload.SchemaVersion != SupportedSchemaVersion)
            {
                return false;
            }

            if (!string.Equals(payload.Product, ProductName, StringComparison.Ordinal))
            {
                return false;
            }

            // The entry count is checked before any ID is parsed.
            if (payload.ListVersion < 0 || payload.RevokedLicenseIds.Count > 100_000)
            {
                return false;
            }

            NormalizeGeneratedAtUtc(payload.GeneratedAtUtc);
            foreach (string value in payload.RevokedLicenseIds)
            {
                ParseCanonicalLicenseId(value);
            }

            return true;
        }
        catch (InvalidDataException ex)
        {
            reason = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Builds the exact signed bytes: a header line, then PRODUCT, LIST_VERSION and
    /// GENERATED_AT_UTC lines, then one LICENSE line per distinct lowercase ID in ordinal order,
    /// each line ending in \n. Two IDs that differ only in case collapse to one line, and version
    /// 12 becomes 'LIST_VERSION:12'.
    /// </summary>
    internal static byte[] BuildCanonicalPayload(RevocationListPayload payload)
    {
        string generatedAt = NormalizeGeneratedAtUtc(payload.GeneratedAtUtc);
        string[] sortedLicenseIds = payload.RevokedLicenseIds
            .Select(ParseCanonicalLicenseId)
            .Distinct(StringComparer.Ordinal)
            .OrderBy(value => value, StringComparer.Ordinal)
            .ToArray();

        StringBuilder builder = new();
        builder.Append("MPS3Studio-Revocation-List-V1\n");
        builder.Append("PRODUCT:").Append(payload.Product).Append('\n');
        // Invariant culture keeps the digits identical under any system locale.
        builder.Append("LIST_VERSION:")
               .Append(payload.ListVersion.ToString(CultureInfo.InvariantCulture))
               .Append('\n');
        builder.Append("GENERATED_AT_UTC:").Append(generatedAt).Append('\n');
        foreach (string licenseId in sortedLicenseIds)
        {
            builder.Append("LICENSE:").Append(licenseId).Append('\n');
        }

        return Encoding.UTF8.GetBytes(builder.ToString());
    }

    private void AddEntries(RevocationListPayload payload)
    {
        foreach (string value in payload.RevokedLicenseIds)
        {
            // Parse cannot fail here, because only payloads already normalized by
            // TryParseAndVerifySignedList reach this method.
            _revoked.Add(Guid.Parse(value));
        }
    }

    /// <summary>
    /// Accepts any form Guid.TryParse takes, with or without braces and in any case, and returns
    /// the lowercase hyphenated D form; Guid.Empty throws.
    /// </summary>
    private static string ParseCanonicalLicenseId(string value)
    {
        if (!Guid.TryParse(value, out Guid guid) || guid == Guid.Empty)
        {
            throw new InvalidDataException("Список отзывов содержит некорректный LicenseId.");
        }

        return guid.ToString("D").ToLowerInvariant();
    }

    /// <summary>
    /// Only whole seconds with a trailing Z pass; fractional seconds or an offset such as +02:00
    /// throw. Accepted input is returned unchanged after reformatting.
    /// </summary>
    private static string NormalizeGeneratedAtUtc(string value)
    {
        if (!DateTimeOffset.TryParseExact(
                value,
                "yyyy-MM-dd'T'HH:mm:ss'Z'",
                CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
                out DateTimeOffset timestamp))
        {
            throw new InvalidDataException("GeneratedAtUtc должен иметь формат yyyy-MM-ddTHH:mm:ssZ.");
        }

        return timestamp.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads in 8 KiB chunks; one byte past 1,048,576 throws InvalidDataException, which
    /// TryRefreshAsync turns into false.
    /// </summary>
    private static async Task<byte[]> ReadLimitedAsync(HttpContent content, CancellationToken cancellationToken)
    {
        await using Stream source = await content.ReadAsStreamAsync(cancellationToken);
        using MemoryStream destination = new();
        byte[] buffer = new byte[8192];
        int total = 0;
        while (true)
        {
            int read = await source.ReadAsync(buffer, cancellationToken);
            if (read == 0)
            {
                break;
            }

            total += read;
            // The check comes before the write, so the buffer never grows past the cap.
            if (total > 1_048_576)
            {
                throw new InvalidDataException("Список отзывов превышает допустимый размер.");
            }

            destination.Write(buffer, 0, read);
        }

        return destination.ToArray();
    }

    /// <summary>
    /// Uses the same temp-file-then-swap sequence as the sync record; if the folder is missing it
    /// returns false without creating it.
    /// </summary>
    private static bool TryWriteCacheAtomically(byte[] body)
    {
        try
        {
            if (!Directory.Exists(StorageDirectory))
            {
                return false;
            }

            File.WriteAllBytes(TemporaryCachePath, body);
            if (File.Exists(CachePath))
            {
                TryDelete(BackupCachePath);
                File.Replace(TemporaryCachePath, CachePath, BackupCachePath, ignoreMetadataErrors: true);
                TryDelete(BackupCachePath);
            }
            else
            {
                File.Move(TemporaryCachePath, CachePath);
            }

            return true;
        }
        catch
        {
            // Removes a partial temporary file so the next attempt starts clean.
            TryDelete(TemporaryCachePath);
            return false;
        }
    }

    private static void TryDelete(string path)
    {
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch
        {
            // Temporary and backup files contain only public signed revocation data.
        }
    }

    public void Dispose()
    {
        // Both constructors create the client with disposeHandler set to true, so the handler is
        // disposed with it.
        _httpClient.Dispose();
    }
}
