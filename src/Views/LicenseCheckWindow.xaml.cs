/*
 * Modeless progress window that App shows during the startup revocation refresh.
 */
using System.Windows;

namespace MPS3Studio.Views;

public partial class LicenseCheckWindow : Window
{
    public LicenseCheckWindow()
    {
        InitializeComponent();
    }
}
