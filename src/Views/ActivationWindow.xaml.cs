/*
 * Lets the user activate the program: it shows the hardware fingerprint for copying, opens the
 * activation page in the default browser, and imports a .kcslic file through the licence service.
 * A successful import sets DialogResult true, which App pairs with its own IsValid check. If the
 * fingerprint cannot be computed, copy and import are disabled and the error stays in the status
 * line across language changes.
 */
using MPS3Studio.Security;
using MPS3Studio.Services;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using MessageBox = System.Windows.MessageBox;

namespace MPS3Studio.Views;

public partial class ActivationWindow : Window
{
    private const string ActivationPageUrl = "https://activation.example/mps3studio-app/";

    private readonly ILicenseService _lic;
    /// <summary>
    /// Kept so OnLangChanged can restore this error after clearing the status line.
    /// </summary>
    private string? _hardwareError;

    public ActivationWindow(ILicenseService lic, bool showInitialStatus = true)
    {
        InitializeComponent();
        _lic = lic;
        try
        {
            TbHw.Text = lic.GetHardwareFingerprint();
        }
        catch (Exception ex)
        {
            _hardwareError = ex.Message;
            TbHw.Text = string.Empty;
            CopyFingerprintButton.IsEnabled = false;
            ImportLicenseButton.IsEnabled = false;
        }

        // Выбрать язык согласно текущему состоянию
        string tag = AppSettings.Language;
        // Selecting the saved language fires OnLangChanged, which clears the status, so the
        // initial status is written after this step.
        var match = CbLang.Items.OfType<ComboBoxItem>()
            .FirstOrDefault(i => (string)i.Tag == tag);
        if (match != null) CbLang.SelectedItem = match;

        // A hardware error takes precedence; otherwise the service reason is shown only when
        // requested and not "OK" or "Not checked".
        if (_hardwareError != null)
            TbStatus.Text = _hardwareError;
        else if (showInitialStatus && !string.IsNullOrWhiteSpace(lic.Reason) &&
            lic.Reason is not ("OK" or "Not checked"))
            TbStatus.Text = lic.Reason;
    }

    private void OnCopy(object sender, RoutedEventArgs e)
    {
        System.Windows.Clipboard.SetText(TbHw.Text);
        TbStatus.Text = (string)FindResource("Lic_StatusCopied");
    }

    private void OnPick(object sender, RoutedEventArgs e)
    {
        var dlg = new OpenFileDialog
        {
            Filter = "MPS3Studio License (*.kcslic)|*.kcslic|All files|*.*"
        };
        if (dlg.ShowDialog() != true) return;

        // The file stream stays open until this method returns.
        using var stream = File.OpenRead(dlg.FileName);
        if (_lic.TryImportLicense(stream, out string msg))
        {
            TbStatus.Text = msg;
            DialogResult = true;
            Close();
        }
        else
        {
            // A failed import keeps the window open with the service's message.
            TbStatus.Text = msg;
        }
    }

    private void OnOpenActivationPage(object sender, RoutedEventArgs e)
    {
        Process.Start(new ProcessStartInfo
        {
            FileName = ActivationPageUrl,
            UseShellExecute = true
        });
    }

    private void OnLangChanged(object sender, SelectionChangedEventArgs e)
    {
        if (CbLang.SelectedItem is not ComboBoxItem item) return;
        if (item.Tag is not string tag) return;
        AppSettings.SaveLanguage(tag);
        Title = (string)FindResource("Lic_Title");
        // Any earlier copy or import message is dropped; only a hardware error is shown again.
        TbStatus.Text = _hardwareError ?? string.Empty;
    }
}
