/*
 * Contracts for the licence gate: ILicenseService reports validity and revocation and imports or
 * removes a licence, while IRevocationService checks licence IDs and refreshes asynchronously.
 */
using System.IO;

namespace MPS3Studio.Security;

public interface ILicenseService
{
    bool IsValid { get; }
    string Reason { get; }
    bool IsRevoked { get; }
    LicenseSession? Session { get; }

    string GetHardwareFingerprint();
    void EnsureValidOrThrow();
    bool TryImportLicense(Stream input, out string message);
    bool TryRemoveInstalledLicense(out string message);
}

internal interface IRevocationService
{
    bool IsRevoked(string licenseId);
    Task<bool> TryRefreshAsync(CancellationToken cancellationToken);
}
