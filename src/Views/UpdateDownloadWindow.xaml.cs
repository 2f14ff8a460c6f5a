/*
 * Downloads and unpacks the update once the window loads, showing progress and keeping the
 * installer path or the failure for the caller. The Cancel button and closing the window trip one
 * shared token, and closing is refused until _finished is set.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

using MPS3Studio.Updates;

namespace MPS3Studio.Views
{
    public partial class UpdateDownloadWindow : Window
    {
        /// <summary>
        /// One source serves both the button and the close handler, so either one stops the same
        /// download.
        /// </summary>
        private readonly CancellationTokenSource _cancellation = new();
        private readonly UpdateService _service;
        private readonly UpdateManifestPayload _payload;
        private bool _finished;

        internal UpdateDownloadWindow(UpdateService service, UpdateManifestPayload payload)
        {
            InitializeComponent();
            _service = service;
            _payload = payload;
        }

        internal string InstallerPath { get; private set; }

        internal Exception Failure { get; private set; }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Progress<T> posts callbacks to the UI context captured here, so the bar can be
                // set directly.
                var progress = new Progress<double>(value => DownloadProgress.Value = value);
                InstallerPath = await _service.DownloadAndExtractAsync(_payload, progress, _cancellation.Token);
                // This is set first because assigning DialogResult closes the window and raises
                // Closing, which would otherwise cancel that close.
                _finished = true;
                DialogResult = true;
            }
            catch (OperationCanceledException)
            {
                _finished = true;
                DialogResult = false;
            }
            catch (Exception ex)
            {
                Failure = ex;
                _finished = true;
                DialogResult = false;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            _cancellation.Cancel();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_finished)
            {
                _cancellation.Cancel();
                // The window stays open so the catch branches can record the outcome and then
                // close it.
                e.Cancel = true;
            }
        }
    }
}
