/*
 * Hosts the editor and a status bar showing licence details and the installed version. A normal
 * close asks the editor to confirm pending changes. CloseForUpdate and CloseForRevocation set a
 * flag first, so App can close the window without that prompt. App calls RefreshLicenseStatus
 * after licence changes.
 */
using MPS3Studio.Services;
using System.ComponentModel;
using System.Windows;

namespace MPS3Studio;

/// <summary>
/// Логика взаимодействия для MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    bool _closeForRevocation;
    bool _closeForUpdate;

    public MainWindow()
    {
        InitializeComponent();
        // Filled at construction, since App creates this window only after licensing has
        // succeeded.
        RefreshLicenseStatus();
    }

    private void MainWindow_Closing(object sender, CancelEventArgs e)
    {
        // App-driven closes skip the confirmation; otherwise declining it cancels the close.
        if (_closeForRevocation || _closeForUpdate)
            return;

        if (!CodingEditor.ConfirmPendingChanges(this))
            e.Cancel = true;
    }

    /// <summary>
    /// Lets App confirm unsaved changes before a download starts, because the later CloseForUpdate
    /// skips that prompt.
    /// </summary>
    internal bool TryPrepareForUpdate()
        => CodingEditor.ConfirmPendingChanges(this);

    internal void CloseForUpdate()
    {
        _closeForUpdate = true;
        Close();
    }

    public void CloseForRevocation()
    {
        _closeForRevocation = true;
        Close();
    }

    public void RefreshLicenseStatus()
    {
        string versionPrefix =
            FindResource("Lic_Info_Version") as string ?? "Версия";
        string versionText = $"{versionPrefix}: {ApplicationVersion.Current}";

        if (App.IsDeveloperMode)
        {
            LicenseStatusText.Text = FindResource("Lic_Status_Developer") as string
                ?? "Режим разработчика — лицензия не проверяется";
            LicenseStatusText.Text += $"   |   {versionText}";
            LicenseStatusText.Foreground = System.Windows.Media.Brushes.DarkRed;
            LicenseStatusText.FontWeight = System.Windows.FontWeights.SemiBold;
            return;
        }

        // Read from App's static licence service; null when no session exists.
        var info = App.CurrentLicense;
        if (info == null)
        {
            LicenseStatusText.Text = FindResource("Lic_Err_NotFound") as string ?? "Лицензия не найдена";
            return;
        }

        string ownerPrefix   = FindResource("Lic_Info_Owner")     as string ?? "Владелец";
        string numberPrefix  = FindResource("Lic_Info_Number")    as string ?? "Номер лицензии";
        string typePrefix    = FindResource("Lic_Info_Type")      as string ?? "Тип";
        string typeText      = info.IsPerpetual ? FindResource("Lic_Info_Perpetual") as string ?? "бессрочная"
                                        : FindResource("Lic_Info_Temporary")  as string ?? "временная";

        // Owner, licence number, type and version are joined by "   |   " with the version last;
        // the type text depends on IsPerpetual.
        LicenseStatusText.Text =
            $"{ownerPrefix}: {info.Customer}   |   {numberPrefix}: {info.LicenseId}   |   {typePrefix}: {typeText}   |   {versionText}";

        // Вернуть стиль по умолчанию (убираем красное оформление dev-режима)
        LicenseStatusText.ClearValue(System.Windows.Controls.TextBlock.ForegroundProperty);
        LicenseStatusText.FontWeight = FontWeights.Normal;
    }
}
