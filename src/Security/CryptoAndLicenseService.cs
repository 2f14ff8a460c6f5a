/*
 * Decides whether the program may be used by checking a license file. The file is JSON holding a
 * payload and a Base64 signature, verified against an embedded ECDSA public key with SHA-256. The
 * payload is re-serialized in a fixed form before verification. It is then checked for product,
 * version, license id, revocation, owner and expiry, and for a match with a hash of the machine's
 * board serial number and SMBIOS UUID obtained through ReadWmi. LicenseService runs the check on
 * construction and on each EnsureValidOrThrow call, and keeps the outcome in Session, Reason and
 * IsRevoked. It installs new license files by writing a temporary file and swapping it in. A valid
 * session carries the license details and a SHA-256 of the signed bytes.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MPS3Studio.Security
{
    internal static class Crypto
    {
        private const string PublicKeyPem = """
-----BEGIN PUBLIC KEY-----
MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEq42GPE+0xDpZufUdl7zKHvKRU9rb
bD+5blU9hB6NIJHNG8ROjle4yHrf4blmF93izGCQrC2tOjEgTbCHTnFjiw==
-----END PUBLIC KEY-----
""";

        /// <summary>
        /// No indentation, default property names and nulls always written, so the same payload
        /// always yields the same bytes. The signer must serialize in exactly this form.
        /// </summary>
        private static readonly JsonSerializerOptions CanonicalJson = new()
        {
            WriteIndented = false,
            PropertyNamingPolicy = null,
            DefaultIgnoreCondition = JsonIgnoreCondition.Never
        };

        /// <summary>
        /// The byte layout follows LicensePayload's property declaration order. Reordering or
        /// renaming its properties changes these bytes and makes existing signatures fail.
        /// </summary>
        public static byte[] SerializePayloadDeterministic(LicensePayload payload) =>
            Encoding.UTF8.GetBytes(JsonSerializer.Serialize(payload, CanonicalJson));

        /// <summary>
        /// Any failure, including a malformed key or signature, is reported as false rather than
        /// thrown, so callers only ever see a rejected signature.
        /// </summary>
        public static bool VerifySignature(byte[] data, byte[] signatureDer)
        {
            try
            {
                // A new ECDsa instance is created per call; it imports the embedded public key and
                // checks the signature over the SHA-256 hash of data.
                using var ecdsa = ECDsa.Create();
                ecdsa.ImportFromPem(PublicKeyPem);
                return ecdsa.VerifyData(data, signatureDer, HashAlgorithmName.SHA256);
            }
            catch
            {
                return false;
            }
        }
    }

    internal static partial class HardwareFingerprint
    {
        /// <summary>
        /// The version is part of the hashed identity string and is compared with each license's
        /// HardwareFingerprintVersion, so changing it invalidates every issued license.
        /// </summary>
        internal const int Version = 2;

        /// <summary>
        /// Placeholder texts reported in place of a real serial. They are matched
        /// case-insensitively after normalization.
        /// </summary>
        private static readonly HashSet<string> InvalidValues = new(StringComparer.OrdinalIgnoreCase)
        {
            "TO BE FILLED BY O.E.M.",
            "TO BE FILLED BY OEM",
            "DEFAULT STRING",
            "DEFAULT",
            "NONE",
            "UNKNOWN",
            "NOT APPLICABLE",
            "N/A",
            "SYSTEM SERIAL NUMBER",
            "BASE BOARD SERIAL NUMBER"
        };

        public static bool TryGetFingerprint(out string fingerprint, out string error)
        {
            fingerprint = string.Empty;
            error = string.Empty;

            // Both values are normalized before the usability checks, so placeholders are
            // recognised regardless of case and spacing.
            var board = Normalize(ReadWmi("Win32_BaseBoard", "SerialNumber"));
            var uuid = NormalizeUuid(ReadWmi("Win32_ComputerSystemProduct", "UUID"));
            if (!IsUsable(board)) board = string.Empty;
            if (!IsUsableUuid(uuid)) uuid = string.Empty;
            // One usable source is enough; the other is hashed as an empty string, giving for
            // example "BOARD:|UUID:..." when only the UUID is usable.
            if (board.Length == 0 && uuid.Length == 0)
            {
                error = "Не удалось получить серийный номер или SMBIOS UUID материнской платы.";
                return false;
            }

            var identity = $"MPS3Studio-HWFP-V{Version}|BOARD:{board}|UUID:{uuid}";
            // The result is the uppercase 64-character hex of SHA-256; the raw serial and UUID are
            // not returned.
            fingerprint = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(identity)));
            return true;
        }

        /// <summary>
        /// Trims, uppercases and collapses each run of whitespace to one space, so " To be  filled
        /// by O.E.M. " becomes "TO BE FILLED BY O.E.M.".
        /// </summary>
        private static string Normalize(string value) =>
            string.Join(' ', value.Trim().ToUpperInvariant().Split(default(char[]), StringSplitOptions.RemoveEmptyEntries));

        /// <summary>
        /// Removes dashes and braces, so a braced, dashed UUID reduces to its 32 hex digits.
        /// </summary>
        private static string NormalizeUuid(string value) =>
            Normalize(value).Replace("-", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty);

        /// <summary>
        /// Requires at least one letter or digit, which rejects strings made only of punctuation.
        /// </summary>
        private static bool IsUsable(string value) =>
            value.Length > 0 && !InvalidValues.Contains(value) && value.Any(char.IsLetterOrDigit);

        /// <summary>
        /// Accepts exactly 32 hex digits that are not all '0'.
        /// </summary>
        private static bool IsUsableUuid(string value) =>
            IsUsable(value) &&
            value.Length == 32 &&
            value.Any(ch => ch != '0') &&
            value.All(Uri.IsHexDigit);
    }

    /// <summary>
    /// When a license file omits a property, the initializer value is used; it is validated and
    /// re-serialized for the signature check as that default.
    /// </summary>
    internal sealed class LicensePayload
    {
        [JsonPropertyName("LicenseId")] public string LicenseId { get; set; } = string.Empty;
        [JsonPropertyName("Product")] public string Product { get; set; } = "MPS3Studio";
        [JsonPropertyName("VersionMajor")] public int VersionMajor { get; set; } = 1;
        [JsonPropertyName("HardwareFingerprintVersion")] public int HardwareFingerprintVersion { get; set; } = HardwareFingerprint.Version;
        [JsonPropertyName("Customer")] public string Customer { get; set; } = string.Empty;
        [JsonPropertyName("HWFP")] public string HWFP { get; set; } = string.Empty;
        [JsonPropertyName("IssuedAtUtc")] public DateTime IssuedAtUtc { get; set; }
        /// <summary>
        /// Null means a perpetual license; TryValidate then skips both the issue-time and the
        /// expiry checks.
        /// </summary>
        [JsonPropertyName("ExpiresAtUtc")] public DateTime? ExpiresAtUtc { get; set; }
    }

    internal sealed class SignedLicense
    {
        [JsonPropertyName("Payload")] public LicensePayload Payload { get; set; } = new();
        /// <summary>
        /// Holds the Base64 text of the signature. Invalid Base64 surfaces as FormatException in
        /// TryValidate.
        /// </summary>
        [JsonPropertyName("Signature")] public string SignatureBase64 { get; set; } = string.Empty;
    }

    public sealed class LicenseInfo
    {
        public string LicenseId { get; }
        public string Customer { get; }
        public bool IsPerpetual { get; }
        public DateTime? ExpiresAtUtc { get; }

        internal LicenseInfo(LicensePayload payload)
        {
            LicenseId = payload.LicenseId;
            Customer = payload.Customer;
            ExpiresAtUtc = payload.ExpiresAtUtc;
            IsPerpetual = !payload.ExpiresAtUtc.HasValue;
        }
    }

    public sealed class LicenseSession
    {
        public LicenseInfo Info { get; }
        /// <summary>
        /// Uppercase hex SHA-256 of the canonical payload bytes whose signature was verified.
        /// </summary>
        internal string PayloadHash { get; }

        internal LicenseSession(LicensePayload payload, string payloadHash)
        {
            Info = new LicenseInfo(payload);
            PayloadHash = payloadHash;
        }
    }

    public sealed class LicenseService : ILicenseService
    {
        private const string ProductName = "MPS3Studio";
        private const int VersionMajor = 1;
        /// <summary>
        /// Machine-wide application data folder. WriteAtomically expects it to exist and does not
        /// create it.
        /// </summary>
        private static readonly string LicenseDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MPS3Studio");
        private static readonly string LicensePath = Path.Combine(LicenseDirectory, "license.kcslic");
        private static readonly string TemporaryLicensePath = Path.Combine(LicenseDirectory, "license.kcslic.tmp");
        private static readonly string BackupLicensePath = Path.Combine(LicenseDirectory, "license.kcslic.bak");
        /// <summary>
        /// When null, no revocation check is made.
        /// </summary>
        private readonly IRevocationService? _revocationService;

        /// <summary>
        /// True exactly when the last check or import produced a session.
        /// </summary>
        public bool IsValid => Session != null;
        public bool IsRevoked { get; private set; }
        public LicenseSession? Session { get; private set; }


        public LicenseService() : this(null)
        {
        }

        public string Reason { get; private set; } = "Not checked";


        /// <summary>
        /// Validation runs in the constructor, so Session, Reason and IsRevoked are set before the
        /// instance is returned. Failures are recorded, not thrown.
        /// </summary>
        internal LicenseService(IRevocationService? revocationService)
        {
            _revocationService = revocationService;
            ValidateInstalledLicense();
        }

        public string GetHardwareFingerprint()
        {
            if (HardwareFingerprint.TryGetFingerprint(out var fingerprint, out var error))
                return fingerprint;
            throw new InvalidOperationException(L("Lic_Err_HWUnavailable", "Не удалось получить идентификатор материнской платы."));
        }

        public void EnsureValidOrThrow()
        {
            // Rereads the installed file on every call, so a license removed or changed on disk
            // since construction is detected here.
            if (!TryReadInstalledLicense(out var blob, out var readError) || blob == null)
            {
                Invalidate(readError);
                throw new InvalidOperationException(Reason);
            }

            if (!TryValidate(blob, out var reason, out var session, out var revoked) || session == null)
            {
                // IsRevoked is taken from this check; a successful check clears it.
                IsRevoked = revoked;
                Invalidate(reason);
                throw new InvalidOperationException(Reason);
            }

            Session = session;
            Reason = "OK";
            IsRevoked = false;
        }

        public bool TryImportLicense(Stream input, out string message)
        {
            try
            {
                using var ms = new MemoryStream();
                input.CopyTo(ms);
                var blob = ms.ToArray();
                // The incoming license is fully validated, including the hardware match, before
                // anything is written, so a rejected file leaves the installed one in place.
                if (!TryValidate(blob, out var reason, out var session, out var revoked) || session == null)
                {
                    message = reason;
                    return false;
                }

                WriteAtomically(blob);
                Session = session;
                Reason = "OK";
                IsRevoked = false;
                message = L("Lic_StatusInstalled", "Лицензия установлена");
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                message = L("Lic_Err_StorageAccess", "Нет прав на запись лицензии. Переустановите программу или восстановите права ProgramData.");
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                message = L("Lic_Err_StorageMissing", "Каталог лицензии не создан установщиком. Переустановите программу.");
                return false;
            }
            catch (Exception ex)
            {
                message = string.Format(L("Lic_Err_Import", "Не удалось установить лицензию: {0}"), ex.Message);
                return false;
            }
            finally
            {
                // Runs after success and failure alike, removing a temporary file left behind by a
                // failed write or replace.
                TryDelete(TemporaryLicensePath);
            }
        }

        public bool TryRemoveInstalledLicense(out string message)
        {
            try
            {
                // File.Delete does not throw for a missing file, so removal succeeds when some or
                // all of the three files are absent.
                File.Delete(LicensePath);
                File.Delete(TemporaryLicensePath);
                File.Delete(BackupLicensePath);
                IsRevoked = false;
                // The in-memory session is dropped as well, so IsValid becomes false at once.
                Invalidate(L("Lic_Err_NotFound", "Лицензия не найдена"));
                message = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                message = string.Format(L("Lic_Err_Remove", "Не удалось удалить прежнюю лицензию: {0}"), ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Takes the same steps as EnsureValidOrThrow but records the outcome instead of throwing;
        /// the constructor calls it.
        /// </summary>
        private void ValidateInstalledLicense()
        {
            if (!TryReadInstalledLicense(out var blob, out var readError) || blob == null)
            {
                Invalidate(readError);
                return;
            }

            if (!TryValidate(blob, out var reason, out var session, out var revoked) || session == null)
            {
                IsRevoked = revoked;
                Invalidate(reason);
                return;
            }

            Session = session;
            Reason = "OK";
            IsRevoked = false;
        }

        private static bool TryReadInstalledLicense(out byte[]? blob, out string error)
        {
            blob = null;
            error = string.Empty;
            if (!File.Exists(LicensePath))
            {
                error = L("Lic_Err_NotFound", "Лицензия не найдена");
                return false;
            }

            try
            {
                blob = File.ReadAllBytes(LicensePath);
                return true;
            }
            catch (Exception ex)
            {
                error = string.Format(L("Lic_Err_Read", "Не удалось прочитать установленную лицензию: {0}"), ex.Message);
                return false;
            }
        }

        private bool TryValidate(byte[] jsonBytes, out string reason, out LicenseSession? session, out bool revoked)
        {
            reason = string.Empty;
            session = null;
            revoked = false;
            try
            {
                var json = Encoding.UTF8.GetString(jsonBytes);
                // PowerShell's UTF8 encoder writes a BOM. JsonDocument can parse BOM-prefixed
                // UTF-8, but System.Text.Json.JsonSerializer does not accept it directly.
                if (json.Length > 0 && json[0] == '\uFEFF') json = json[1..];
                var signed = JsonSerializer.Deserialize<SignedLicense>(json);
                if (signed == null)
                {
                    reason = L("Lic_Err_InvalidFile", "Некорректный файл лицензии");
                    return false;
                }

                // The signature is checked against the payload re-serialized in canonical form,
                // not against the raw file text. Whitespace or extra JSON members in the file
                // therefore do not matter, but every signed property must round-trip to identical
                // bytes.
                var signedBytes = Crypto.SerializePayloadDeterministic(signed.Payload);
                var signature = Convert.FromBase64String(signed.SignatureBase64);
                if (!Crypto.VerifySignature(signedBytes, signature))
                {
                    reason = L("Lic_Err_Signature", "Подпись лицензии недействительна");
                    return false;
                }

                if (!string.Equals(signed.Payload.Product, ProductName, StringComparison.Ordinal))
                {
                    reason = L("Lic_Err_Product", "Лицензия предназначена для другого продукта");
                    return false;
                }

                if (signed.Payload.VersionMajor != VersionMajor)
                {
                    reason = L("Lic_Err_Version", "Версия лицензии не поддерживается");
                    return false;
                }

                if (signed.Payload.HardwareFingerprintVersion != HardwareFingerprint.Version)
                {
                    reason = L("Lic_Err_HWVersion", "Версия аппаратной привязки не поддерживается");
                    return false;
                }

                // The id must parse as a GUID other than Guid.Empty.
                if (!Guid.TryParse(signed.Payload.LicenseId, out var licenseGuid) || licenseGuid == Guid.Empty)
                {
                    reason = L("Lic_Err_LicenseId", "Некорректный номер лицензии");
                    return false;
                }

                // Runs only after the signature and id have passed. This is the only branch that
                // sets revoked to true.
                if (_revocationService?.IsRevoked(signed.Payload.LicenseId) == true)
                {
                    revoked = true;
                    reason = L("Lic_Err_Revoked", "Лицензия отозвана. Обратитесь к продавцу и получите новую лицензию.");
                    return false;
                }

                if (string.IsNullOrWhiteSpace(signed.Payload.Customer))
                {
                    reason = L("Lic_Err_Customer", "Не указан владелец лицензии");
                    return false;
                }

                // Issue time is checked only for licenses that expire, with five minutes of clock
                // skew allowed. With the clock at 12:00, an issue time of 12:04 passes and 12:06
                // fails.
                if (signed.Payload.ExpiresAtUtc != null)
                {
                    var now = DateTime.UtcNow;
                    if (signed.Payload.IssuedAtUtc > now.AddMinutes(5))
                    {
                        reason = L("Lic_Err_IssuedFuture", "Время выдачи лицензии находится в будущем");
                        return false;
                    }
                    if (signed.Payload.ExpiresAtUtc.Value < now)
                    {
                        reason = L("Lic_Err_Expired", "Срок действия лицензии истёк");
                        return false;
                    }
                }

                // The machine fingerprint is read only after every check on the file's own
                // contents has passed.
                if (!HardwareFingerprint.TryGetFingerprint(out var fingerprint, out var hardwareError))
                {
                    reason = L("Lic_Err_HWUnavailable", "Не удалось получить идентификатор материнской платы");
                    return false;
                }

                // The comparison ignores case, so a lowercase HWFP in the license still matches
                // the uppercase hex computed here.
                if (!string.Equals(signed.Payload.HWFP, fingerprint, StringComparison.OrdinalIgnoreCase))
                {
                    reason = L("Lic_Err_HWFP", "Материнская плата не соответствует лицензии");
                    return false;
                }

                var payloadHash = Convert.ToHexString(SHA256.HashData(signedBytes));
                session = new LicenseSession(signed.Payload, payloadHash);
                return true;
            }
            catch (JsonException)
            {
                reason = L("Lic_Err_Corrupted", "Установленная лицензия повреждена");
                return false;
            }
            catch (FormatException)
            {
                reason = L("Lic_Err_Corrupted", "Установленная лицензия повреждена");
                return false;
            }
            catch (Exception ex)
            {
                reason = string.Format(L("Lic_Err_Validation", "Ошибка проверки лицензии: {0}"), ex.Message);
                return false;
            }
        }

        private static void WriteAtomically(byte[] blob)
        {
            // A missing folder is thrown as DirectoryNotFoundException, which TryImportLicense
            // turns into its reinstall message.
            if (!Directory.Exists(LicenseDirectory))
                throw new DirectoryNotFoundException(LicenseDirectory);

            File.WriteAllBytes(TemporaryLicensePath, blob);
            if (File.Exists(LicensePath))
            {
                TryDelete(BackupLicensePath);
                // File.Replace swaps the temporary file in for the existing one in one step and
                // keeps the old file as a backup, which is deleted afterwards. The first install
                // uses Move instead.
                File.Replace(TemporaryLicensePath, LicensePath, BackupLicensePath, ignoreMetadataErrors: true);
                TryDelete(BackupLicensePath);
            }
            else
            {
                File.Move(TemporaryLicensePath, LicensePath);
            }
        }

        private void Invalidate(string reason)
        {
            Session = null;
            Reason = reason;
        }

        private static void TryDelete(string path)
        {
            try { if (File.Exists(path)) File.Delete(path); } catch { }
        }

        /// <summary>
        /// Looks up a string resource by key. It falls back to the given text when there is no
        /// running application or the resource is missing or is not a string.
        /// </summary>
        private static string L(string key, string fallback) =>
            System.Windows.Application.Current?.TryFindResource(key) as string ?? fallback;
    }

}
