/*
 * Offers an update, showing the installed and offered versions and any release notes. Install sets
 * InstallAccepted, which App checks along with DialogResult. Every way of closing saves the "don't
 * check" box, which can only turn checks off.
 */
using MPS3Studio.Services;
using MPS3Studio.Updates;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace MPS3Studio.Views;

public partial class UpdateAvailableWindow : Window
{
    internal UpdateAvailableWindow(
        UpdateManifestPayload payload,
        IReadOnlyList<UpdateReleaseNote> changes)
    {
        InitializeComponent();

        string current = System.Windows.Application.Current.TryFindResource(
            "Update_CurrentVersion") as string ?? "Installed version";
        string target = System.Windows.Application.Current.TryFindResource(
            "Update_NewVersion") as string ?? "New version";
        VersionText.Text =
            $"{current}: {ApplicationVersion.Current}    {target}: {payload.Version}";

        var text = new StringBuilder();
        foreach (var change in changes)
        {
            if (string.IsNullOrWhiteSpace(change.Changes))
                continue;

            if (text.Length > 0)
                text.AppendLine().AppendLine();
            text.Append(change.Version).AppendLine();
            text.Append(change.Changes.Trim());
        }

        // With no usable notes, the changes box is collapsed and the window shrinks to fit.
        if (text.Length == 0)
        {
            ChangesGroup.Visibility = Visibility.Collapsed;
            Height = 280;
            MinHeight = 260;
        }
        else
        {
            ChangesText.Text = text.ToString();
        }
    }

    internal bool InstallAccepted { get; private set; }

    private void Install_Click(object sender, RoutedEventArgs e)
    {
        SavePreference();
        InstallAccepted = true;
        DialogResult = true;
    }

    private void Later_Click(object sender, RoutedEventArgs e)
    {
        SavePreference();
        DialogResult = false;
    }

    private void SavePreference()
    {
        if (DisableChecksBox.IsChecked == true)
            AppSettings.SaveUpdatePreference(false);
    }

    /// <summary>
    /// Also runs after a button sets DialogResult, so the preference is saved however the window
    /// closes.
    /// </summary>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
        SavePreference();
    }
}
