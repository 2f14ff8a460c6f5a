/*
 * Dialog shown when the licence is revoked. Choosing reactivation first removes the installed
 * licence and only then returns true, which App follows with the activation window.
 */
using MPS3Studio.Security;
using System.Windows;

namespace MPS3Studio.Views;

public partial class RevokedLicenseWindow : Window
{
    private readonly ILicenseService _licenseService;

    public RevokedLicenseWindow(ILicenseService licenseService)
    {
        InitializeComponent();
        _licenseService = licenseService;
    }

    private void OnReactivate(object sender, RoutedEventArgs e)
    {
        // On failure the dialog stays open with the service's message, so the user can try again
        // or exit.
        if (!_licenseService.TryRemoveInstalledLicense(out string message))
        {
            ErrorText.Text = message;
            return;
        }

        DialogResult = true;
    }

    private void OnExit(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }
}
