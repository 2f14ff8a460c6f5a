/*
 * Drives startup and runtime licensing. OnStartup refreshes the revocation list behind a progress
 * window. If the current release was never authorized, it blocks until a refresh succeeds. It then
 * validates or reactivates the licence, and only after that shows the main window. If startup ran
 * offline on an earlier authorization, a dispatcher timer keeps retrying the refresh and, once it
 * succeeds, checks whether the active licence is now revoked. The licence and revocation services
 * are static so EnsureLicenseForProtectedOperation and CurrentLicense work from any window, and
 * update checks are guarded against overlap.
 */
using MPS3Studio.Security;
using MPS3Studio.Services;
using MPS3Studio.Updates;
using MPS3Studio.Views;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;

namespace MPS3Studio;

/// <summary>
/// Логика взаимодействия для App.xaml
/// </summary>
public partial class App : System.Windows.Application
{
    readonly UpdateService _updateService = new();

    /// <summary>
    /// Created once in OnStartup after the revocation step; while null,
    /// EnsureLicenseForProtectedOperation reports an error and CurrentLicense is null.
    /// </summary>
    private static ILicenseService? _licenseService;
    private static RevocationService? _revocationService;
    private DispatcherTimer? _revocationRetryTimer;
    /// <summary>
    /// Stops a timer tick from starting a second refresh while an earlier one is still awaiting.
    /// </summary>
    private bool _revocationRefreshRunning;
    /// <summary>
    /// Set for the whole of CheckForUpdatesAsync, so a check started while another runs returns at
    /// once.
    /// </summary>
    private bool _updateCheckRunning;

    public static bool IsDeveloperMode => false;
    public static LicenseInfo? CurrentLicense => _licenseService?.Session?.Info;

    protected override async void OnStartup(StartupEventArgs e)
    {
        AppSettings.Load();
        // Startup dialogs open and close before any main window exists, so shutdown stays explicit
        // until ShowMainWindow switches the mode; otherwise closing the progress window could end
        // the application.
        ShutdownMode = ShutdownMode.OnExplicitShutdown;

        _revocationService = new RevocationService(null);
        // True only when the list was actually refreshed; false covers offline, timed-out or
        // failed attempts.
        bool updatedCatalog = await RunStartupRevocationCheckAsync();
        if (updatedCatalog)
        {
            // A fresh list lets the current release be recorded as authorized; if that record
            // cannot be stored, the application shows the error and exits.
            if (!RevocationSyncState.TryAuthorizeCurrentRelease(
                _revocationService,
                out string? releaseStateError))
            {
                ShowSynchronizationStorageError(releaseStateError!);
                Shutdown();
                return;
            }
        }
        else if (!RevocationSyncState.IsCurrentReleaseAuthorized(_revocationService))
        {
            // The release was never authorized and no refresh succeeded, so the user must retry
            // until one succeeds or leave. Closing the dialog also exits, because only true
            // continues.
            do
            {
                var required = new RevocationSyncRequiredWindow();
                bool? retrySelected = required.ShowDialog();
                if (retrySelected != true)
                {
                    Shutdown();
                    return;
                }

                updatedCatalog = await RunStartupRevocationCheckAsync();
            }
            while (!updatedCatalog);

            if (!RevocationSyncState.TryAuthorizeCurrentRelease(
                _revocationService,
                out string? releaseStateError))
            {
                ShowSynchronizationStorageError(releaseStateError!);
                Shutdown();
                return;
            }
        }

        // Built after the revocation step so IsValid and IsRevoked work against the list just
        // loaded or refreshed.
        _licenseService = new LicenseService(_revocationService);

        if (!_licenseService.IsValid)
        {
            bool requireExplicitLicenseSelection = false;
            if (_licenseService.IsRevoked)
            {
                var revokedWindow = new RevokedLicenseWindow(_licenseService);
                bool? reactivate = revokedWindow.ShowDialog();
                if (reactivate != true)
                {
                    Shutdown();
                    return;
                }

                // Reactivation removed the installed licence, so the activation window opens
                // without showing the old failure reason.
                requireExplicitLicenseSelection = true;
            }

            var activation = new ActivationWindow(_licenseService, showInitialStatus: !requireExplicitLicenseSelection)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            bool? result = activation.ShowDialog();

            // Both an accepted dialog and a fresh validity check are needed; anything else ends
            // the application.
            if (result != true || !_licenseService.IsValid)
            {
                Shutdown();
                return;
            }
        }

        ShowMainWindow();
        // False here only when an earlier authorization let startup continue offline, so
        // refreshing moves to the timer.
        if (!updatedCatalog)
            StartRevocationRetryTimer();
        // Not awaited; the main window is already shown, and failures of the automatic check are
        // swallowed inside.
        if (AppSettings.CheckForUpdates)
            _ = CheckForUpdatesAsync(MainWindow!, manual: false);
    }

    /// <summary>
    /// Returns true and refreshes the status bar while the licence is valid. Any failure, including
    /// an uninitialized service, is shown as a warning over owner and returns false.
    /// </summary>
    public static bool EnsureLicenseForProtectedOperation(Window? owner)
    {
        try
        {
            if (_licenseService == null)
                throw new InvalidOperationException("Сервис лицензирования не инициализирован.");
            _licenseService.EnsureValidOrThrow();
            (Current.MainWindow as MainWindow)?.RefreshLicenseStatus();
            return true;
        }
        catch (Exception ex)
        {
            string title = Current.TryFindResource("Lic_Title") as string ?? "Лицензия";
            MessageBox.Show(owner, ex.Message, title,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return false;
        }
    }

    private void ShowMainWindow()
    {
        // From now on, closing the main window ends the application, including closes through
        // CloseForUpdate and CloseForRevocation.
        ShutdownMode = ShutdownMode.OnMainWindowClose;
        var mainWindow = new MainWindow();
        MainWindow = mainWindow;
        mainWindow.Show();
    }

    internal async Task CheckForUpdatesAsync(Window owner, bool manual)
    {
        if (_updateCheckRunning)
            return;
        _updateCheckRunning = true;

        try
        {
            // When CheckTimeout elapses, the check surfaces as OperationCanceledException, handled
            // by the catch blocks below.
            using var timeout = new CancellationTokenSource(
                UpdateConfiguration.CheckTimeout);
            var update = await _updateService.CheckAsync(timeout.Token);
            if (update is null)
            {
                if (manual)
                    MessageBox.Show(
                        owner,
                        TryFindResource("Update_Current") as string
                            ?? "Установлена актуальная версия.",
                        TryFindResource("Update_Title") as string ?? "Обновление",
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Information);
                return;
            }

            // Release notes between the installed and offered versions are passed to the prompt.
            var changes = _updateService.GetChangesSince(
                update,
                MPS3Studio.Services.ApplicationVersion.Current);
            var prompt = new UpdateAvailableWindow(update, changes)
            {
                Owner = owner
            };
            if (prompt.ShowDialog() != true || !prompt.InstallAccepted)
                return;

            // Unsaved editor changes are confirmed before downloading; declining cancels the
            // update.
            if (owner is MainWindow mainWindow &&
                !mainWindow.TryPrepareForUpdate())
                return;

            var download = new UpdateDownloadWindow(_updateService, update)
            {
                Owner = owner
            };
            if (download.ShowDialog() != true)
            {
                if (download.Failure is not null)
                    MessageBox.Show(
                        owner,
                        download.Failure.Message,
                        TryFindResource("Update_Title") as string ?? "Обновление",
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Error);
                return;
            }

            // The installer is started first, then the main window closes without its
            // unsaved-changes prompt, and then the application shuts down.
            UpdateService.StartInstaller(download.InstallerPath!);
            if (owner is MainWindow mainWindowForUpdate)
                mainWindowForUpdate.CloseForUpdate();
            Shutdown();
        }
        catch (OperationCanceledException) when (manual)
        {
            // The when-filters let only manual checks show messages; exceptions from the automatic
            // check fall through to the silent catch.
            MessageBox.Show(
                owner,
                TryFindResource("Update_CheckTimeout") as string
                    ?? "Сервер обновлений не ответил вовремя. Повторите проверку позже.",
                TryFindResource("Update_Title") as string ?? "Обновление",
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Warning);
        }
        catch (Exception ex) when (manual)
        {
            MessageBox.Show(
                owner,
                ex.Message,
                TryFindResource("Update_Title") as string ?? "Обновление",
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Error);
        }
        catch
        {
            // Автоматическая проверка не должна мешать запуску программы
            // при отсутствии интернета или нештатном ответе сервера.
        }
        finally
        {
            // Reset in finally so a failed or cancelled check never blocks later ones.
            _updateCheckRunning = false;
        }
    }

    private async Task<bool> RunStartupRevocationCheckAsync()
    {
        // Shown modelessly so the await below keeps the dispatcher running; finally closes it even
        // if the refresh throws.
        var checkWindow = new LicenseCheckWindow();
        checkWindow.Show();

        try
        {
            using var timeout = new CancellationTokenSource(
                RevocationConfiguration.StartupTimeout);
            return await _revocationService!.TryRefreshAsync(timeout.Token);
        }
        finally
        {
            checkWindow.Close();
        }
    }

    private void StartRevocationRetryTimer()
    {
        // Only started when startup could not refresh; each tick retries until one refresh
        // succeeds.
        _revocationRetryTimer = new DispatcherTimer
        {
            Interval = RevocationConfiguration.RetryInterval
        };
        _revocationRetryTimer.Tick += RevocationRetryTimer_Tick;
        _revocationRetryTimer.Start();
    }

    private void ShowSynchronizationStorageError(string details)
    {
        // The resource format is expected to hold a {0} placeholder for the details text.
        string format = TryFindResource("Lic_Sync_StorageError") as string
            ?? "Не удалось сохранить данные проверки версии программы: {0}";
        string title = TryFindResource("Lic_Check_Title") as string ?? "MPS3Studio";
        MessageBox.Show(
            string.Format(format, details),
            title,
            System.Windows.MessageBoxButton.OK,
            System.Windows.MessageBoxImage.Error);
    }

    private async void RevocationRetryTimer_Tick(object? sender, EventArgs e)
    {
        if (_revocationRefreshRunning || _revocationService == null)
            return;

        _revocationRefreshRunning = true;
        try
        {
            using var timeout = new CancellationTokenSource(
                RevocationConfiguration.StartupTimeout);
            if (!await _revocationService.TryRefreshAsync(timeout.Token))
                return;

            // After the first successful refresh the timer stops for good and the release
            // authorization is recorded again; the result of that call is not used here.
            _revocationRetryTimer?.Stop();
            RevocationSyncState.TryAuthorizeCurrentRelease(
                _revocationService,
                out _);
            // Checks the active licence against the refreshed list, so a licence revoked since
            // startup is caught now.
            HandleRuntimeRevocation();
        }
        finally
        {
            _revocationRefreshRunning = false;
        }
    }

    private void HandleRuntimeRevocation()
    {
        var license = _licenseService?.Session?.Info;
        // Returns unless a session exists and its licence ID is in the revocation list.
        if (license == null || _revocationService?.IsRevoked(license.LicenseId) != true)
            return;

        try
        {
            // Any exception from this check is swallowed, so the revoked dialog below is always
            // shown.
            _licenseService!.EnsureValidOrThrow();
        }
        catch
        {
            // Ожидаемо: лицензия аннулирована.
        }

        var owner = Current.MainWindow as MainWindow;
        var revokedWindow = new RevokedLicenseWindow(_licenseService!)
        {
            Owner = owner,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };
        // Exit, or closing the dialog, closes the main window without the unsaved-changes prompt
        // and shuts down.
        if (revokedWindow.ShowDialog() != true)
        {
            owner?.CloseForRevocation();
            Shutdown();
            return;
        }

        var activation = new ActivationWindow(_licenseService!, showInitialStatus: false)
        {
            Owner = owner,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };
        // The user stays only if a new licence is imported and validates; the status bar then
        // shows its details.
        if (activation.ShowDialog() == true && _licenseService!.IsValid)
            owner?.RefreshLicenseStatus();
        else
        {
            owner?.CloseForRevocation();
            Shutdown();
        }
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // Stopped before the services are disposed so no later tick reaches the disposed
        // revocation service.
        _revocationRetryTimer?.Stop();
        _revocationService?.Dispose();
        _updateService.Dispose();
        base.OnExit(e);
    }
}
