/*
 * The running program's version in three parts ("1.0.0"), read from the assembly version that the
 * build file sets. It is shown in the status bar, sent with the revocation request, stored in the
 * release record and compared with the version that the update server offers.
 */
namespace MPS3Studio.Services;

internal static class ApplicationVersion
{
    internal static string Current { get; } =
        typeof(ApplicationVersion).Assembly.GetName().Version?.ToString(3) ?? "0.0.0";
}
