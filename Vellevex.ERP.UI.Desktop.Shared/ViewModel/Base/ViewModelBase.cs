/*
 * Abstract WPF view-model base that bundles error collection, refresh and load commands, per-type
 * settings persistence, dialog and window display, customer email gathering and messenger helpers.
 * The constructor resolves AccountStore from the IoC container and listens to IsRunning on the
 * load, refresh and unload commands so that Status and IsEnabled are raised again. It then
 * restores the selected menu index from a settings file named after the runtime type, and Dispose
 * writes that index back. Refreshes pass through RefreshingLock, so RefreshCoreAsync runs one call
 * at a time, and loading a view starts a refresh. A window opened through ShowAsWindowAsync gets
 * triggers that run its LoadedCommand on ContentRendered and its WindowClosingCommand on Closing.
 * When it closes without being cancelled, the opener either runs the supplied callback or
 * refreshes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Vellevex.ERP.Model.Extensions;
using HandyControl.Controls;
using HandyControl.Data;
using HandyControl.Tools.Extension;
using Vellevex.ERP.Model.Service.Base;
using Vellevex.ERP.UI.Shared.Configuration;
using HcDialog = HandyControl.Controls.Dialog;
using HcWindow = HandyControl.Controls.Window;
using Vellevex.ERP.UI.Desktop.Shared.View;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using NLog;
using Vellevex.ERP.UI.Desktop.Shared.Configuration;
using Vellevex.ERP.UI.Shared.Managers;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Xaml.Behaviors;
using Nito.AsyncEx;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Model;
using Vellevex.ERP.Model.Service.Customer;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Shared.Extensions;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Vellevex.ERP.Model.DTO;
using EmailInfo = Vellevex.ERP.UI.Shared.Extensions.MailHelper.EmailInfo;
using EmailInfoToSelect = Vellevex.ERP.UI.Shared.Extensions.MailHelper.EmailInfoToSelect;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base
{
    public abstract partial class ViewModelBase : ObservableObject, IDisposable
    {
        #region Fields

        protected readonly NLog.ILogger _logger = null;
        protected readonly ServiceManager _serviceManager = null;

        /// <summary>
        /// Set once in the constructor, either to the caller's id or to a new GUID, and kept for
        /// the whole life of the instance.
        /// </summary>
        private readonly string dialogIdentifier;

        private string viewTitle = string.Empty;
        private string viewSubTitle = string.Empty;

        private int selectedMenuIndex;


        protected Type[] TypesToRefreshOn = Array.Empty<Type>();
        /// <summary>
        /// Lets overlapping refresh requests, such as a direct ExecuteAsync call during the initial
        /// load, wait for the running RefreshCoreAsync instead of running beside it.
        /// </summary>
        protected readonly AsyncLock RefreshingLock;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Resolved from Ioc.Default in the constructor, so the container must have AccountStore
        /// registered before any view model is built; IsAuthenticated and UserDisplay read from it.
        /// </summary>
        protected internal AccountStore AccountStore;

        public string DialogIdentifier => dialogIdentifier;

        private AsyncRelayCommand refreshCommand;

        public virtual System.Windows.Media.Geometry ViewGeometry => System.Windows.Media.Geometry.Empty;

        public virtual string ViewTitle
        {
            get => viewTitle;
            set
            {
                // WindowTitle is built from both titles, so each setter raises it too; ViewTitle
                // "Clients" with ViewSubtitle "Liste" gives "Clients - Liste", and an empty
                // subtitle still leaves the trailing " - ".
                SetProperty(ref viewTitle, value);
                OnPropertyChanged(nameof(WindowTitle));
            }
        }

        public virtual string ViewSubtitle
        {
            get => viewSubTitle;
            set
            {
                SetProperty(ref viewSubTitle, value);
                OnPropertyChanged(nameof(WindowTitle));
            }
        }

        /// <summary>
        /// Starts as true; View_Closed runs the opener's callback or refresh only once this has
        /// been set to false, so a form must clear it when it succeeds.
        /// </summary>
        public bool Cancelled { get; set; } = true;

        /// <summary>
        /// Non-null only while LoadedCommand or RefreshCommand is running; the command state
        /// handlers raise it again so the bound text appears and disappears.
        /// </summary>
        public virtual string? Status
        {
            get
            {
                string? status = null;

                if (LoadedCommand.IsRunning)
                {
                    status = "Chargement des informations ...";
                }
                else if (RefreshCommand.IsRunning)
                {
                    status = "Chargement des informations ...";
                }

                return status;
            }
        }
        public virtual string WindowTitle
        {
            get
            {
                return $"{ViewTitle} - {ViewSubtitle}";
            }
        }

        public virtual string ViewModelKey => this.GetType().Name;

        /// <summary>
        /// The base always returns true; RefreshCommandStateChanged raises this again, so an
        /// override can depend on RefreshCommand.IsRunning and the binding will update.
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        public ObservableCollection<ServiceError> ErrorMessages { get; set; }

        /// <summary>
        /// False when the collection is null or empty; it is raised again through
        /// ErrorMessages_CollectionChanged on every add, remove or clear.
        /// </summary>
        public bool HasErrors => ErrorMessages?.Any() ?? false;

        public int SelectedMenuIndex
        {
            get => selectedMenuIndex;
            set => SetProperty(ref selectedMenuIndex, value);
        }
        #endregion Properties

        #region Constructors / Disposing

        public ViewModelBase(string? dialogId = null)
        {
            // A null dialogId falls back to a new GUID string, so each instance gets its own id
            // unless the caller shares one.
            dialogIdentifier = dialogId ?? Guid.NewGuid().ToString();
            _logger = NLog.LogManager.GetCurrentClassLogger();

            _serviceManager = new ServiceManager();

            AccountStore = Ioc.Default.GetRequiredService<AccountStore>();

            RefreshingLock = new AsyncLock();

            ErrorMessages = new ObservableCollection<ServiceError>();

            // Subscribed before any error can be added, so HasErrors notifications are in place
            // from the first AddError.
            ErrorMessages.CollectionChanged += ErrorMessages_CollectionChanged;

            // Reading these properties creates the commands lazily, so the handlers are attached
            // to the same instances that the view later binds to.
            if (RefreshCommand is not null) RefreshCommand.PropertyChanged += RefreshCommand_PropertyChanged;
            if (LoadedCommand is not null) LoadedCommand.PropertyChanged += LoadedCommand_PropertyChanged;
            if (UnloadedCommand is not null) UnloadedCommand.PropertyChanged += UnloadedCommand_PropertyChanged;

            // Runs inside the base constructor, so the restored index is set through the
            // SelectedMenuIndex setter before any derived constructor body runs.
            DeserializeSettings();
        }

        protected void DeserializeSettings()
        {
            try
            {
                // The key is the runtime type name, for example "CustomerEditViewModel-Settings",
                // so every instance of one concrete view model reads and writes the same settings.
                var settings = Serializer.Deserialize<UserInterfaceSettings>($"{this.GetType().Name}-Settings");
                // A null result resets the index to 0; any exception is swallowed and leaves the
                // field at its default of 0.
                SelectedMenuIndex = settings == null ? 0 : settings.SelectedMenuIndex;
            }
            catch (Exception)
            {
                // File invalid, possibly does not exists
            }

        }

        /// <summary>
        /// Writes the current field value under the same type-named key that DeserializeSettings
        /// reads; it is called from Dispose, so the index carries over to the next instance of that
        /// type.
        /// </summary>
        protected void SerializeSettings()
        {
            var settings = new UserInterfaceSettings
            {
                SelectedMenuIndex = selectedMenuIndex
            };

            Serializer.Serialize(settings, $"{this.GetType().Name}-Settings");
        }

        private void RefreshCommand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsRunning changes are passed on; other property changes on the command are
            // ignored.
            if (e.PropertyName == nameof(AsyncRelayCommand.IsRunning))
            {
                RefreshCommandStateChanged();
            }
        }

        private void LoadedCommand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AsyncRelayCommand.IsRunning))
            {
                LoadedCommandStateChanged();
            }
        }

        private void UnloadedCommand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AsyncRelayCommand.IsRunning))
            {
                UnloadedCommandStateChanged();
            }
        }

        /// <summary>
        /// Every change to the collection, whether add, remove, clear or replace, raises HasErrors
        /// so bound error indicators stay current.
        /// </summary>
        private void ErrorMessages_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(HasErrors));
        }

        #endregion Constructors / Disposing

        #region Errors

        public void AddError(ServiceError errorMessage)
        {
            ErrorMessages?.Add(errorMessage);
        }
        public void AddErrors(List<ServiceError> errorMessages)
        {
            // A null list is ignored; each message is added one by one, so HasErrors is raised
            // once per added item.
            errorMessages?.ForEach(m => ErrorMessages.Add(m));
        }
        public void ClearErrors()
        {
            ErrorMessages?.Clear();
        }
        /// <summary>
        /// Joins the collected error messages into one growl with one message per line, and shows
        /// an empty message when there are none.
        /// </summary>
        public virtual async Task<object> ShowErrorsAsync(string title, string? tokenPanel = null)
        {
            Growl.Error(new GrowlInfo()
            {
                Token = tokenPanel,
                StaysOpen = false,
                Message = !HasErrors ? string.Empty : string.Join(Environment.NewLine, ErrorMessages?.Select(s => s.Message) ?? new List<string> { string.Empty })
            });

            // Cleared right after display, so the next operation starts with an empty list and the
            // same errors are not shown twice.
            ClearErrors();

            // The result is always true.
            return await Task.FromResult(true);
        }
        /// <summary>
        /// Shows the given message as a non-sticky info growl on the optional token panel and
        /// always returns true.
        /// </summary>
        public virtual async Task<object> ShowInformationAsync(string title, string message, string? tokenPanel = null)
        {
            Growl.Info(new GrowlInfo()
            {
                Token = tokenPanel,
                StaysOpen = false,
                Message = message
            });

            return await Task.FromResult(true);
        }
        #endregion Errors

        #region Authentication

        public bool IsAuthenticated => AccountStore.IsAuthenticated;
        public string UserDisplay => AccountStore.UserDisplay;

        #endregion Authentication

        #region Logging

        protected virtual ILogger GetLogger()
        {
            return NLog.LogManager.GetCurrentClassLogger();
        }
        #endregion Logging
        #region Refresh

        /// <summary>
        /// Created on first access with CanRefresh as its can-execute check; RefreshAsync wraps the
        /// abstract core in RefreshingLock.
        /// </summary>
        public AsyncRelayCommand RefreshCommand => refreshCommand ?? (refreshCommand = new AsyncRelayCommand(RefreshAsync, CanRefresh));

        protected virtual async Task RefreshAsync()
        {
            // The lock is released when the using block ends, even if RefreshCoreAsync throws, so
            // a failed refresh does not block later ones.
            using (await RefreshingLock.LockAsync()) await RefreshCoreAsync();
        }

        /// <summary>
        /// Derived view models load their data here; the returned object is discarded by
        /// RefreshAsync.
        /// </summary>
        protected abstract Task<object> RefreshCoreAsync();

        protected virtual bool CanRefresh() => true;
        /// <summary>
        /// Raises Status and IsEnabled whenever RefreshCommand starts or stops running.
        /// </summary>
        protected virtual void RefreshCommandStateChanged()
        {
            OnPropertyChanged(nameof(Status));
            OnPropertyChanged(nameof(IsEnabled));
        }

        #endregion Refresh

        #region Load

        private AsyncRelayCommand loadedCommand;
        /// <summary>
        /// Loading only forwards to RefreshCommand, so during the first load both commands are
        /// running and Status shows the loading text for either one.
        /// </summary>
        public AsyncRelayCommand LoadedCommand => loadedCommand ?? (loadedCommand = new AsyncRelayCommand(OnLoadedAsync));

        protected virtual async Task OnLoadedAsync()
        {
            await RefreshCommand.ExecuteAsync(null);
        }
        protected virtual void LoadedCommandStateChanged()
        {
            OnPropertyChanged(nameof(Status));
        }

        #endregion Load

        #region UnLoad

        protected virtual void UnloadedCommandStateChanged()
        {
            OnPropertyChanged(nameof(Status));
        }

        /// <summary>
        /// The CommunityToolkit generator builds UnloadedCommand from this method; the base version
        /// finishes at once, and overrides add view-specific cleanup.
        /// </summary>
        [RelayCommand]
        protected virtual async Task OnUnloadedAsync()
        {
            await Task.FromResult(Task.CompletedTask);
        }

        #endregion UnLoad

        #region Dispose

        private bool isDisposed;

        public void Dispose()
        {
            // Settings are saved only on an explicit Dispose call, never from the finalizer, and
            // before the managed cleanup runs.
            SerializeSettings();

            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The isDisposed flag makes later calls to this method do nothing, so handlers are
            // detached and errors cleared at most once.
            if (!isDisposed)
            {
                if (disposing)
                {
                    DisposeManaged();
                }

                DisposeUnmanaged();

                isDisposed = true;
            }
        }

        /// <summary>
        /// The finalizer passes false, so only DisposeUnmanaged runs and managed objects such as
        /// the messenger registrations are left alone.
        /// </summary>
        ~ViewModelBase()
        {
            Dispose(disposing: false);
        }

        protected virtual void DisposeManaged()
        {
            // Clear all weak references to this instance
            WeakReferenceMessenger.Default.UnregisterAll(this);

            if (RefreshCommand is not null) RefreshCommand.PropertyChanged -= RefreshCommand_PropertyChanged;
            if (LoadedCommand is not null) LoadedCommand.PropertyChanged -= LoadedCommand_PropertyChanged;

            // The handler is detached before the clear, so clearing does not raise HasErrors on an
            // object being disposed.
            if (ErrorMessages != null) ErrorMessages.CollectionChanged -= ErrorMessages_CollectionChanged;
            ErrorMessages?.Clear();
        }
        protected virtual void DisposeUnmanaged()
        {
        }

        #endregion Dispose

        #region Dialog

        /// <summary>
        /// Each get returns a new delegate that closes whatever dialog instance is passed to it.
        /// </summary>
        public static Action<HcDialog> CloseDialogAction { get => new((dialogInstance) => { dialogInstance.Close(); }); }

        /// <summary>
        /// Setting DialogResult to true on a window shown with ShowDialog closes it and makes
        /// ShowDialog return true, which ShowAsWindowDialogAsync checks before returning Result.
        /// </summary>
        public virtual Action CloseWindowDialogAction => new Action(() => { HandyControl.Controls.Window wnd = this.GetWindow(); if (wnd is not null) wnd.DialogResult = true; });

        public virtual Action CloseWindowAction => new Action(() => { this.GetWindow()?.Close(); });

        /// <summary>
        /// Waits until the dialog produces its result; it returns null when no view could be
        /// created, because no dialog is then shown.
        /// </summary>
        public static async Task<object> ShowAsDialogAsync<TView>(IDialogResultable<object> viewModel, TView? view = default, string? dialogToken = null)
         where TView : System.Windows.Controls.UserControl
        {
            object? dialogResult = null;
            var dialog = ShowAsDialog(viewModel, view, dialogToken);

            if (dialog != null)
            {
                await dialog.GetResultAsync<object>().ContinueWith(str => dialogResult = str.Result);
            }

            return dialogResult;
        }


        public static HcDialog? ShowAsDialog<TView>(IDialogResultable<object> viewModel, TView? view = default, string? dialogToken = null, Action? toPerformOnClose = null)
            where TView : System.Windows.Controls.UserControl
        {
            // When no view is passed, one is built with its parameterless constructor; a view type
            // without one cannot be created here.
            if (view == null)
            {
                view = (TView?)Activator.CreateInstance(typeof(TView));
            }

            if (view != null)
            {
                view.DataContext = viewModel;

                // A null token becomes an empty string before the dialog is shown.
                var dialog = HcDialog.Show(view, dialogToken ?? string.Empty);

                // Replaces any CloseAction the view model already had, so closing from the view
                // model closes this dialog first and then runs toPerformOnClose.
                viewModel!.CloseAction = () =>
                {
                    dialog.Close();
                    toPerformOnClose?.Invoke();
                };

                return dialog;
            }

            return null;
        }
        internal async Task ShowAsWindowAsync<TView>(FormViewModelBase viewModel, TView? view = default, Action? actionToPerformIfClosedSuccessfully = null)
            where TView : HcWindow
        {
            // Yields first so the caller's command handler can continue before the window is built
            // and shown.
            await Task.Yield();

            var existingWindow = viewModel.GetWindow();

            // A window already open for this view model is brought forward instead of opening a
            // second one.
            if (existingWindow is not null)
            {
                existingWindow.ActivateWindow();
                return;
            }

            if (view == null)
            {
                view = (TView?)Activator.CreateInstance(typeof(TView));
            }

            if (view != null)
            {
                InitializeTriggers(view, viewModel);

                view.Owner = this.GetParentWindow();
                // Tag holds the success callback that View_Closed reads back once the window has
                // closed.
                view.Tag = actionToPerformIfClosedSuccessfully;
                view.DataContext = viewModel;
                viewModel.CloseAction = viewModel.CloseWindowAction;
                // The handler belongs to this (the opener), so its RefreshCommand is the one that
                // runs after a successful close.
                view.Closed += View_Closed;

                // Shown without a modal loop, so this method returns as soon as the window is
                // shown.
                view.Show();
            }
        }

        private void View_Closed(object? sender, EventArgs e)
        {
            if (sender is HandyControl.Controls.Window window)
            {
                // Unsubscribes first so the closed window no longer holds a reference back to this
                // view model.
                window.Closed -= View_Closed;

                if (window.DataContext != null)
                {
                    // Nothing happens when the form stayed Cancelled; when it was not, a callback
                    // stored in Tag runs instead of the refresh, and with no callback the opener
                    // refreshes.
                    if (window.DataContext is ViewModelBase viewModelBase && !viewModelBase.Cancelled)
                    {
                        if (window.Tag != null)
                        {
                            if (window.Tag is Action act)
                            {
                                act();
                                return;
                            }
                        }

                        RefreshCommand?.Execute(null);
                    }
                }
            }
        }

        internal async Task<object?> ShowAsWindowDialogAsync<TView, TObject>(FormViewModelBase<TObject> viewModel)
            where TView : HcWindow
            where TObject : BObjectWithId
        {
            var existingWindow = viewModel.GetWindow();

            if (existingWindow is not null)
            {
                existingWindow.ActivateWindow();
            }
            else
            {
                // Always built with the parameterless constructor, because this overload takes no
                // view.
                var view = (TView)Activator.CreateInstance(typeof(TView));

                if (view != null)
                {
                    InitializeTriggers(view, viewModel);

                    view.Owner = this.GetParentWindow();
                    view.DataContext = viewModel;
                    viewModel.CloseAction = viewModel.CloseWindowDialogAction;

                    // Modal: execution blocks here until the window closes, and only a true result
                    // returns the form's Result; a false or null result falls through to null.
                    var result = view.ShowDialog();
                    if (result == true)
                    {
                        return viewModel.Result;
                    }
                }
            }

            // Reached when the window was already open (it is only activated) or when the dialog
            // was not confirmed.
            return await Task.FromResult((object?)null);

        }
        /// <summary>
        /// Adds the two triggers only when the view's XAML does not already declare a trigger for
        /// the same event, so a window opened more than once does not gain duplicates.
        /// </summary>
        private static void InitializeTriggers(HcWindow view, FormViewModelBase viewModel)
        {
            var triggers = Interaction.GetTriggers(view);

            var validateTrigger = triggers.FirstOrDefault(o => (o is Microsoft.Xaml.Behaviors.EventTrigger trigger && trigger.EventName == nameof(HcWindow.ContentRendered)));
            if (validateTrigger == null)
            {
                validateTrigger = new Microsoft.Xaml.Behaviors.EventTrigger(nameof(HcWindow.ContentRendered)) { SourceObject = view };

                // ContentRendered runs after the first render, so data loading starts once the
                // window is visible.
                validateTrigger.Actions.Add(new InvokeCommandAction() { Command = viewModel.LoadedCommand });

                triggers.AddOnUI(validateTrigger);
            }

            var windowClosingTrigger = triggers.FirstOrDefault(o => (o is Microsoft.Xaml.Behaviors.EventTrigger trigger && trigger.EventName == nameof(HcWindow.Closing)));
            if (windowClosingTrigger == null)
            {
                windowClosingTrigger = new Microsoft.Xaml.Behaviors.EventTrigger(nameof(HcWindow.Closing)) { SourceObject = view };
                // The Closing event args are passed to the command, which lets the form inspect
                // the close or cancel it.
                windowClosingTrigger.Actions.Add(new InvokeCommandAction() { Command = viewModel.WindowClosingCommand, PassEventArgsToCommand = true });

                triggers.AddOnUI(windowClosingTrigger);
            }
        }

        protected static async Task<bool> ConfirmAsync(string title, string message)
        {
            // The default button is No, so only an explicit Yes returns true.
            var confirmation = HandyControl.Controls.MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;

            return await Task.FromResult(confirmation);
        }

        protected async Task ConfirmDeletionAndActAsync(string whatNeedsToBeDeleted, Func<Task> actionToPerformIfConfirmed)
        {
            // {0} in the message template is replaced with the caller's description of the item.
            await ConfirmAndActAsync("Suppression - Confirmation", "Êtes-vous sûr de vouloir supprimer {0} ?", whatNeedsToBeDeleted, actionToPerformIfConfirmed);
        }
        protected async Task ConfirmDeactivationAndActAsync(string whatNeedsToBeDeactivated, Func<Task> actionToPerformIfConfirmed)
        {
            await ConfirmAndActAsync("Désactivation - Confirmation", "Êtes-vous sûr de vouloir désactiver {0} ?", whatNeedsToBeDeactivated, actionToPerformIfConfirmed);
        }

        /// <summary>
        /// Only on Yes are the action and then a refresh run; if the action throws, the refresh is
        /// skipped and the exception goes to the caller.
        /// </summary>
        private async Task ConfirmAndActAsync(string title, string messageBase, string whatNeedsToBeActedOn, Func<Task> actionToPerformIfConfirmed)
        {
            if (await ConfirmAsync(title, string.Format(messageBase, whatNeedsToBeActedOn)))
            {
                await actionToPerformIfConfirmed.Invoke();
                await RefreshCommand.ExecuteAsync(null);
            }
        }
        /// <summary>
        /// Looks up a named geometry through ApplicationExtensions.FindGeometry so derived classes
        /// can supply ViewGeometry.
        /// </summary>
        protected static System.Windows.Media.Geometry FindGeometry(string geometryName)
        {
            return ApplicationExtensions.FindGeometry(geometryName);
        }

        #endregion Dialog

        #region Email

        private RelayCommand<EmailManager>? prepareAndOpenEmailCommand;

        public RelayCommand<EmailManager>? PrepareAndOpenEmailCommand
        {
            // Created on first access; the command is enabled only for a manager whose recipients
            // all pass IsValidEmail.
            get => prepareAndOpenEmailCommand ?? (prepareAndOpenEmailCommand = new RelayCommand<EmailManager>(PrepareAndOpenEmail, CanPrepareAndOpenEmail));
        }

        private bool CanPrepareAndOpenEmail(EmailManager prep)
        {
            // A null manager, a null recipient array or an empty one disables the command.
            if (prep == null)
                return false;

            if (prep.Recipients == null || prep.Recipients.Length == 0)
                return false;

            return prep.Recipients.All(r => r.IsValidEmail());
        }
        private void PrepareAndOpenEmail(EmailManager prep)
        {
            // Failures while opening the email are logged and swallowed, so a mail-client error
            // does not reach the UI thread.
            try
            {
                prep?.TryOpen();
            }
            catch (System.Exception exc)
            {
                _logger.Error(exc);
            }
        }

        #endregion Email

        #region AppFiles

        [RelayCommand]
        private async Task OpenAppFileAsync(AppFileToList appFileToList)
        {
            // Launches only when the file has a non-blank name and the temp directory exists;
            // otherwise nothing happens.
            if (appFileToList != null && 
                string.IsNullOrWhiteSpace(appFileToList.Name) == false && 
                System.IO.Directory.Exists(AppSettings.TempDirectory))
            {
                await _serviceManager.AppFileLaunchAsync(appFileToList.Id, appFileToList.Name, AppSettings.TempDirectory, appFileToList.Extension);
            }
        }
        #endregion AppFiles

        #region Customer

        [RelayCommand]
        private async Task OpenCustomerAsync(int customerId)
        {
            // Opened as a non-modal window with no callback, so a successful save refreshes this
            // view model through View_Closed.
            var viewModel = new CustomerEditViewModel(customerId);

            await ShowAsWindowAsync<CustomerEditView>(viewModel);
        }
        /// <summary>
        /// Each get returns a new delegate around GetCustomerInfoAsync, for bindings that need a
        /// function value.
        /// </summary>
        public Func<int?, Task<object?>> GetCustomerInfoFunc
        {
            get
            {
                return (async (int? customerId) =>
                {
                    return await GetCustomerInfoAsync(customerId);
                });
            }
        }
        public async Task<BCustomerToEdit?> GetCustomerInfoAsync(int? customerId)
        {
            // A null id returns null without calling the service.
            if (customerId != null)
            {
                return await _serviceManager.CustomerGetForEditAsync(customerId);
            }

            return await Task.FromResult((BCustomerToEdit?)null);
        }
        public async Task<List<EmailInfo>> SelectEmailAddressesAsync(int[] customerIds)
        {
            var customers = new List<CustomerToList>();
            // Searches only by the given ids with empty pagination; a null result or null items
            // leaves an empty list for the next step.
            var search = await _serviceManager.CustomerSearchAsync(null, null, customerIds, null, PaginationRequest.Empty);
            if (search != null && search.Items != null)
            {
                customers = new List<CustomerToList>(search.Items);
            }

            return await SelectEmailAddressesAsync(customers);
        }

        /// <summary>
        /// Collects each customer's own address with an empty name, then its contacts' addresses,
        /// with one contact search per customer; null customers and blank emails are skipped.
        /// </summary>
        public async Task<List<EmailInfo>> SelectEmailAddressesAsync(List<CustomerToList> customers)
        {
            var emails = new List<EmailInfo>();

            foreach (var customer in customers)
            {
                if (customer == null)
                    continue;

                if (string.IsNullOrEmpty(customer.Email) == false)
                {
                    emails.Add(new EmailInfo(customer.Email, ""));
                }

                var contacts = await _serviceManager.ContactsSearchAsync(null, customer.Id, true);
                if (contacts != null && contacts.Items != null)
                {
                    var contactsEmails = contacts.Items.Where(o => string.IsNullOrEmpty(o.Email) == false);
                    foreach (var contactEmail in contactsEmails)
                    {
                        emails.Add(new EmailInfo(contactEmail.Email, contactEmail.Name));
                    }
                }
            }

            // Keeps the first entry for each exact address string, so if a customer and one of its
            // contacts share an address, the customer entry with the empty name is kept.
            emails = emails.DistinctBy(o => o.Email).ToList();

            // The selection dialog opens only when two or more distinct addresses remain; zero or
            // one address is returned as is.
            if (emails.Count > 1)
            {
                var result = await ShowAsDialogAsync<EmailSelectView>(new EmailSelectViewModel(emails));
                if (result is not null)
                {
                    // Only a List<object> result replaces the list with the selected entries; a
                    // null result or any other type keeps all the collected addresses.
                    if (result is List<object> objects)
                    {
                        var emailInfos = objects.OfType<EmailInfoToSelect>().ToList();
                        if (emailInfos != null)
                        {
                            emails = emailInfos.Select(o => o.EmailInfo).ToList() ?? new List<EmailInfo>();
                        }
                    }
                }
            }


            return emails;
        }
        #endregion Customer

        #region Message

        /// <summary>
        /// Every send and every registration in this class uses this token, so these handlers only
        /// receive messages sent on the same token.
        /// </summary>
        public static int MESSENGER_TOKEN = 99;

        protected virtual void Messenger_SendMessage<T>(T message) where T : class
        {
            WeakReferenceMessenger.Default.Send<T, int>(message, MESSENGER_TOKEN);
        }
        protected virtual void Messenger_RegisterMessages<T>(MessageHandler<object, T> message) where T : class
        {
            // Registers at most one handler per message type for each instance; a later call for
            // the same type is ignored and the first handler stays in place.
            if (WeakReferenceMessenger.Default.IsRegistered<T, int>(this, MESSENGER_TOKEN) == false)
            {
                WeakReferenceMessenger.Default.Register<object, T, int>(this, MESSENGER_TOKEN, message);
            }
        }

        #endregion Message

    }
}
