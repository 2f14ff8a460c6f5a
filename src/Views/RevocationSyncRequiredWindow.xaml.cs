/*
 * Offline prompt with Retry and Exit buttons; App retries only when ShowDialog returns true, so
 * closing the window counts as Exit.
 */
using System.Windows;

namespace MPS3Studio.Views;

public partial class RevocationSyncRequiredWindow : Window
{
    public RevocationSyncRequiredWindow()
    {
        InitializeComponent();
    }

    private void OnRetry(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }

    private void OnExit(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }
}
