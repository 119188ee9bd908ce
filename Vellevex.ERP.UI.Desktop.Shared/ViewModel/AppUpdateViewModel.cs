/*
 * Drives an in-app update in three command steps: ask the service whether a newer version exists,
 * download its installer to a temporary folder while reporting progress, then count down and start
 * that installer before ending the process. State lives in observable properties: the up-to-date
 * flag, the version, the download URI, the downloaded path, and the busy and error flags. Each
 * setter of the flags, the version, the URI or the path calls UpdateCommandsCanExecute, which
 * re-evaluates every step's CanExecute and the computed IsEnabled and IsNewAppDownloadedPathValid.
 * On an exception, each step clears its own busy flag and sets the error flag before rethrowing.
 * LaunchAutomaticUpdateCommand chains the three steps, running each only when the state left by
 * the previous step makes it executable.
 */
using System.Diagnostics;
using Vellevex.ERP.Model.Service.Security;
using Vellevex.ERP.UI.Shared.Extensions;
using System.ComponentModel;
using System.Threading.Tasks;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using HandyControl.Tools.Extension;
using CommunityToolkit.Mvvm.Input;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    /// <summary>
    /// Abstract, so derived view models provide the concrete type; they may override the virtual
    /// check, download and launch steps and the CanCheckForUpdate and CanLaunchUpdateFile
    /// predicates.
    /// </summary>
    public abstract class AppUpdateViewModel : ViewModelBase, IDialogResultable<object>
    {
        #region Properties

        /// <summary>
        /// A null value means not yet known: each check resets it to null, and only the service
        /// response sets it to true or false.
        /// </summary>
        private bool? _isUpToDate;
        /// <summary>
        /// determine if current version is up-to-date
        /// </summary>
        public bool? IsUpToDate
        {
            get { return _isUpToDate; }
            set
            {
                SetProperty(ref _isUpToDate, value);
                // Every step's CanExecute reads this value, so the notification must come after
                // the assignment.
                UpdateCommandsCanExecute();
            }
        }

        private string? _newAppVersion;
        /// <summary>
        /// new version discovered (if any)
        /// </summary>
        public string? NewAppVersion
        {
            get { return _newAppVersion; }
            set
            {
                SetProperty(ref _newAppVersion, value);
                UpdateCommandsCanExecute();
            }
        }

        private string? _newAppDownloadUri;
        /// <summary>
        /// new version download uri (if any)
        /// </summary>
        public string? NewAppDownloadUri
        {
            get { return _newAppDownloadUri; }
            set
            {
                SetProperty(ref _newAppDownloadUri, value);
                UpdateCommandsCanExecute();
            }
        }

        private string? _newAppDownloadedPath;
        /// <summary>
        /// new version location on disk (if downloaded)
        /// </summary>
        public string? NewAppDownloadedPath
        {
            get { return _newAppDownloadedPath; }
            set
            {
                SetProperty(ref _newAppDownloadedPath, value);
                UpdateCommandsCanExecute();
            }
        }

        private bool mIsSomethingWrong = false;
        /// <summary>
        /// determine if there was an error at anytime
        /// </summary>
        public bool IsSomethingWrong
        {
            get { return mIsSomethingWrong; }
            // Stays true until the next check starts. It is set when the response is missing or
            // reports HasErrors, and when any of the three steps throws.
            set { SetProperty(ref mIsSomethingWrong, value); UpdateCommandsCanExecute(); }
        }


        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true whenever an error is flagged.
        /// Otherwise it is true only when the base allows it and no check is running. For example,
        /// base enabled, a check running and no error gives false.
        /// </summary>
        public override bool IsEnabled 
            => base.IsEnabled && !IsBusyCheckingForUpdates || IsSomethingWrong;

        #endregion Properties

        #region Constructors

        public AppUpdateViewModel()
            : base(null)
        {
            // Re-evaluates this view model's commands whenever one of the base's lifecycle
            // commands raises a property change; DisposeManaged removes the same three handlers.
            LoadedCommand.PropertyChanged += Command_PropertyChanged;
            RefreshCommand.PropertyChanged += Command_PropertyChanged;
            UnloadedCommand.PropertyChanged += Command_PropertyChanged;
        }

        private void Command_PropertyChanged(object? sender, PropertyChangedEventArgs e)
            => UpdateCommandsCanExecute();

        protected async override Task<object?> RefreshCoreAsync()
        {
            // just call check for update 
            // this will in fact and up update isup/too/date & version
            await CheckForUpdateCommand.ExecuteAsync(null);

            return Task.FromResult(this);
        }

        /// <summary>
        /// The central notification point used by the state setters. It re-queries CanExecute on
        /// the three step commands and raises change notices for IsNewAppDownloadedPathValid and
        /// IsEnabled, which are computed and have no setters, as well as for IsSomethingWrong.
        /// </summary>
        private void UpdateCommandsCanExecute()
        {
            OnPropertyChanged(nameof(IsNewAppDownloadedPathValid));
            CheckForUpdateCommand?.NotifyCanExecuteChanged();
            DownloadNewAppCommand?.NotifyCanExecuteChanged();
            LaunchUpdateFileCommand?.NotifyCanExecuteChanged();
            OnPropertyChanged(nameof(IsSomethingWrong));
            OnPropertyChanged(nameof(IsEnabled));
        }

        #endregion Constructors

        #region CheckForUpdateCommand

        private bool _isBusyCheckingForUpdates;
        public bool IsBusyCheckingForUpdates
        {
            get { return _isBusyCheckingForUpdates; }
            set
            {
                SetProperty(ref _isBusyCheckingForUpdates, value);
                UpdateCommandsCanExecute();
            }
        }

        private int _appDownloadProgress;
        public int AppDownloadProgress
        {
            get { return _appDownloadProgress; }
            set { SetProperty(ref _appDownloadProgress, value); }
        }

        private AsyncRelayCommand? _checkForUpdateCommand;
        /// <summary>
        /// Created on first access and cached. CanCheckForUpdate blocks a new check while a check
        /// or a download is in progress.
        /// </summary>
        public AsyncRelayCommand CheckForUpdateCommand
            => _checkForUpdateCommand
                ?? (_checkForUpdateCommand = new AsyncRelayCommand(CheckForUpdateAsync, CanCheckForUpdate));

        protected virtual bool CanCheckForUpdate()
            => !IsBusyCheckingForUpdates
                && !IsBusyDownloadingNewApp;

        protected virtual async Task CheckForUpdateAsync()
        {
            IsSomethingWrong = false;
            IsBusyCheckingForUpdates = true;

            // Clears the previous result so a failed or partial response cannot leave an old
            // version, URI or path behind. Setting NewAppDownloadedPath to null also lets
            // CanDownloadNewApp become true once a newer version is found.
            IsUpToDate = null; NewAppVersion = null; NewAppDownloadUri = null; NewAppDownloadedPath = null; // reset context

            // simulate a delay to give UI time to breath a little. There's no flow covering for fast shows results like this anyaway, too fast, too short (imho). Let's give slower feedbacks, that kind of things will just look more natural.
            await Task.Delay(millisecondsDelay: 2000);

            CheckForUpdateResponse? checkForUpdateResponse;
            try
            {
                checkForUpdateResponse = await _serviceManager.CheckForUpdateAsync();
                // A null response counts as an error, just like HasErrors being true. For example,
                // a response with HasErrors false leaves the flag false, and its fields are copied
                // below.
                IsSomethingWrong = checkForUpdateResponse?.HasErrors ?? true;
            }
            catch
            {
                // Releases the busy flag before rethrowing; otherwise CanCheckForUpdate would stay
                // false and no further check could start.
                IsBusyCheckingForUpdates = false;
                IsSomethingWrong = true;
                UpdateCommandsCanExecute();
                throw;
            }

            // copy response result to local vars
            IsUpToDate = checkForUpdateResponse?.IsUpToDate ?? null;
            NewAppVersion = checkForUpdateResponse?.NewAppVersion ?? null;
            NewAppDownloadUri = checkForUpdateResponse?.NewAppDownloadUri ?? null;

            // Cleared only after the result is copied, so CanCheckForUpdate stays false until the
            // new version and URI are in place.
            IsBusyCheckingForUpdates = false;

            // A null IsUpToDate, for example from a missing response, logs nothing.
            if (IsUpToDate == true)
                _logger.Info($"No update found ! Current version : [{AssemblyHelper.CurrentVersion}]");
            else if (IsUpToDate == false)
                _logger.Info(message: $"Found new version [{NewAppVersion}]! Download uri is : '{NewAppDownloadUri}'");
        }

        #endregion CheckForUpdateCommand

        #region DownloadNewAppCommand

        private bool _isBusyDownloadingNewApp;
        public bool IsBusyDownloadingNewApp
        {
            get { return _isBusyDownloadingNewApp; }
            // While true, this blocks a new check, an automatic run and a second download.
            set { SetProperty(ref _isBusyDownloadingNewApp, value); UpdateCommandsCanExecute(); }
        }

        private AsyncRelayCommand? _downloadNewAppCommand;
        public AsyncRelayCommand DownloadNewAppCommand
            => _downloadNewAppCommand
                ?? (_downloadNewAppCommand = new AsyncRelayCommand(DownloadNewAppAsync, CanDownloadNewApp));

        /// <summary>
        /// Requires a known newer version with a URI and no downloaded file yet. For example, after
        /// a check reports IsUpToDate false with a URI, this is true until NewAppDownloadedPath is
        /// set.
        /// </summary>
        private bool CanDownloadNewApp()
            => IsUpToDate == false
                && !IsBusyDownloadingNewApp
                && NewAppDownloadUri != null
                && NewAppDownloadedPath == null;

        protected virtual async Task DownloadNewAppAsync()
        {
            IsBusyDownloadingNewApp = true;
            // Resets the progress so a new download starts at 0 instead of the previous run's
            // value.
            AppDownloadProgress = 0;

            try
            {
                // The null-forgiving operator relies on CanDownloadNewApp having required a URI.
                // Progress arrives through UpdateFileDownloadProgressChanged, and the returned
                // path is stored in NewAppDownloadedPath, which then makes CanDownloadNewApp
                // false.
                NewAppDownloadedPath = await DownloadHelper.DownloadFileInTemporaryFolderAsync(NewAppDownloadUri!, UpdateFileDownloadProgressChanged);
            }
            catch
            {
                // Sets the error flag and releases the busy flag before rethrowing, so the check
                // and download commands can run again.
                IsSomethingWrong = true;
                IsBusyDownloadingNewApp = false;
                UpdateCommandsCanExecute();
                throw;
            }
        }

        private void UpdateFileDownloadProgressChanged(long? totalFileSize, long totalBytesDownloaded, double? progressPercentage)
        {
            IsBusyDownloadingNewApp = true;
            // A missing percentage shows as 0, and fractions are truncated; for example, 42.7
            // becomes 42.
            AppDownloadProgress = (int)(progressPercentage ?? 0);
        }

        #endregion DownloadNewAppCommand

        #region LaunchUpdateFileCommand

        /// <summary>
        /// Checks the disk as well as the property, so a downloaded file that is later deleted
        /// disables LaunchUpdateFileCommand. The value is re-read on each notice raised by
        /// UpdateCommandsCanExecute.
        /// </summary>
        public bool IsNewAppDownloadedPathValid
            => NewAppDownloadedPath != null
                && File.Exists(NewAppDownloadedPath);

        /// <summary>
        /// The number of seconds left before the installer starts; LaunchUpdateFileAsync resets it
        /// to 3 on every run.
        /// </summary>
        private int _newAppUpdateFileCountDown = 3;
        public int NewAppUpdateFileCountDown
        {
            get { return _newAppUpdateFileCountDown; }
            set { SetProperty(ref _newAppUpdateFileCountDown, value); }
        }

        private bool _isLaunchingUpdateFile;
        public bool IsLaunchingUpdateFile
        {
            get { return _isLaunchingUpdateFile; }
            set { SetProperty(ref _isLaunchingUpdateFile, value); UpdateCommandsCanExecute(); }
        }

        private AsyncRelayCommand? _launchUpdateFileCommand;
        public AsyncRelayCommand LaunchUpdateFileCommand
            => _launchUpdateFileCommand
                ?? (_launchUpdateFileCommand = new AsyncRelayCommand(LaunchUpdateFileAsync, CanLaunchUpdateFile));

        /// <summary>
        /// IsLaunchingUpdateFile prevents a second launch from starting during the countdown.
        /// </summary>
        protected virtual bool CanLaunchUpdateFile()
            => IsUpToDate == false
                && IsNewAppDownloadedPathValid
                && !IsLaunchingUpdateFile;

        protected virtual async Task LaunchUpdateFileAsync()
        {
            IsLaunchingUpdateFile = true;

            NewAppUpdateFileCountDown = 3;
            // Counts 3, 2, 1 at one-second intervals, so the installer starts about three seconds
            // after the command runs.
            while (NewAppUpdateFileCountDown > 0)
            {
                await Task.Delay(millisecondsDelay: 1000);
                --NewAppUpdateFileCountDown;
            }

            // launch setup app.
            try
            {
                if (NewAppDownloadedPath != null)
                {
                    // Starts the downloaded file with the /VERYSILENT argument and no system error
                    // dialog, then ends this process with exit code 0. On success, nothing after
                    // Environment.Exit runs.
                    var setupProcessPath = new ProcessStartInfo(NewAppDownloadedPath, "/VERYSILENT") { ErrorDialog = false };
                    Process.Start(setupProcessPath);
                    Environment.Exit(0);
                }
            }
            catch
            {
                IsSomethingWrong = true;
                // Clearing the path makes CanLaunchUpdateFile false and lets CanDownloadNewApp
                // become true again, so the file can be downloaded again.
                NewAppDownloadedPath = null;
                IsLaunchingUpdateFile = false;
                UpdateCommandsCanExecute();
                throw;
            }
        }

        #endregion LaunchUpdateFileCommand

        #region LaunchAutomaticUpdateCommand

        private AsyncRelayCommand? _launchAutomaticUpdateCommand;
        public AsyncRelayCommand LaunchAutomaticUpdateCommand
            => _launchAutomaticUpdateCommand
                ?? (_launchAutomaticUpdateCommand = new AsyncRelayCommand(LaunchAutomaticUpdateAsync, CanLaunchAutomaticUpdate));

        /// <summary>
        /// Uses the same conditions as CanCheckForUpdate, because the chain starts with a check.
        /// </summary>
        private bool CanLaunchAutomaticUpdate()
            => !IsBusyCheckingForUpdates
                && !IsBusyDownloadingNewApp;

        protected async Task LaunchAutomaticUpdateAsync()
        {
            // Each step waits for the previous one to finish, and an exception from any step
            // propagates and stops the chain. Each CanExecute test sees the state the previous
            // step left; for example, an up-to-date result makes CanDownloadNewApp false, so
            // nothing else runs.
            await CheckForUpdateCommand.ExecuteAsync(null);
            // just to be nice ;)
            await Task.Delay(millisecondsDelay: 400);

            if (DownloadNewAppCommand.CanExecute(null))
            {
                await DownloadNewAppCommand.ExecuteAsync(null);
                // just to be nice ;)
                await Task.Delay(millisecondsDelay: 400);

                if (LaunchUpdateFileCommand.CanExecute(null))
                {
                    await LaunchUpdateFileCommand.ExecuteAsync(null);
                    // just to be nice ;)
                    await Task.Delay(millisecondsDelay: 400);
                }
            }
        }
        #endregion LaunchAutomaticUpdateCommand

        #region Implementation of IDialogResultable<TViewModel>
        /// <summary>
        /// These members implement HandyControl's IDialogResultable, which lets this view model be
        /// hosted as a dialog with a result and a close callback.
        /// </summary>
        public object? Result { get; set; }
        public Action? CloseAction { get; set; }
        #endregion

        #region Base override

        /// <summary>
        /// Removes the handlers added in the constructor, so the base commands keep no reference
        /// back to this view model after disposal.
        /// </summary>
        protected override void DisposeManaged()
        {
            base.DisposeManaged();
            LoadedCommand.PropertyChanged -= Command_PropertyChanged;
            RefreshCommand.PropertyChanged -= Command_PropertyChanged;
            UnloadedCommand.PropertyChanged -= Command_PropertyChanged;
        }
        #endregion
    }
}
