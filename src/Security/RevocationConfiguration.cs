/*
 * Fixed settings for license revocation: a download address, a server public key, a size cap of 1
 * MiB (1024 × 1024 bytes), a startup timeout and a retry interval.
 */
namespace MPS3Studio.Security
{
    internal static class RevocationConfiguration
    {
        internal const string Endpoint = "https://updates.example/mps3studio/revocations.json";
        internal const string ServerPublicKeyPem = """
-----BEGIN PUBLIC KEY-----
MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAE6OnlNLwHx9r0dfyXyY7gV1t0uTM4
PmrjbUAPyhCmxt8THMkK8iU4iPS5Epsrvf3PrSIp5z3E0MEIak6ff+DPEQ==
-----END PUBLIC KEY-----
""";
        internal const int MaximumDownloadBytes = 1_048_576;
        internal static readonly TimeSpan StartupTimeout = TimeSpan.FromSeconds(3);
        internal static readonly TimeSpan RetryInterval = TimeSpan.FromMinutes(15);
    }
}
