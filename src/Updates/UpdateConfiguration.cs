/*
 * Fixed settings for the update check: the manifest address on the server that also serves the
 * revocation list, and the time after which App cancels a check.
 */
namespace MPS3Studio.Updates
{
    internal static class UpdateConfiguration
    {
        internal const string ManifestUrl = "https://updates.example/mps3studio/update.json";
        internal static readonly TimeSpan CheckTimeout = TimeSpan.FromSeconds(10);
    }
}
