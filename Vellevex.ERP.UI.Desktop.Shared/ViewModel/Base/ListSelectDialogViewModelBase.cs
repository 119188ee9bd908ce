using CommunityToolkit.Mvvm.Input;
using HandyControl.Data;
using HandyControl.Tools.Extension;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base
{
    /// <summary>
    /// Select list items based on <see cref="ListViewModelBase{T}"/>, base for dialog (base for generics)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ListSelectDialogViewModelBase<T> : ListViewModelBase<T>, IDialogResultable<object>
       where T : ObjectWithId
    {
        /// <summary>
        /// Created on first access and cached, so the buttons and OnSelectionChanged share one
        /// instance.
        /// </summary>
        private RelayCommand? cancelCommand;
        private RelayCommand? selectCommand;

        /// <inheritdoc/>
        public override string ViewTitle => "Sélection";

        /// <inheritdoc/>
        public override string ViewSubtitle => "Sélectionnez " + (AllowMultiSelect ? "des éléments" : "un élément") + " dans la liste";

        /// <inheritdoc/>
        public override Geometry ViewGeometry => ViewModelBase.FindGeometry("CursorDefaultClick");

        /// <summary>
        /// Allow selecting multiple items 
        /// </summary>
        public bool AllowMultiSelect { get; }

        /// <inheritdoc/>
        public object? Result { get; set; }

        /// <inheritdoc/>
        public Action? CloseAction { get; set; }

        /// <inheritdoc/>
        protected override void OnSelectionChanged()
        {
            // The selection count decides CanSelect, so the Select button is re-evaluated on every
            // selection change.
            SelectCommand?.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Dialog
        /// </summary>
        /// <param name="useOverrideInsteadOfFillItems">If true use <see cref="ViewModelBase.RefreshAsync"/> instead of <see cref="ListViewModelBase{T}.FillItemsAsync"/></param>
        /// <param name="allowMultiSelect">Allow multi select</param>
        public ListSelectDialogViewModelBase(bool useOverrideInsteadOfFillItems = true, bool allowMultiSelect = true) : base(true, useOverrideInsteadOfFillItems)
        {
            // Fixed at construction, because CanSelect and ViewSubtitle read it with no change
            // notification.
            AllowMultiSelect = allowMultiSelect;
        }

        #region Bottom buttons

        /// <summary>
        /// For cancel bottom button
        /// </summary>
        public RelayCommand CancelCommand => cancelCommand ??= new RelayCommand(Cancel, CanCancel);

        /// <summary>
        /// Can cancel
        /// </summary>
        /// <returns></returns>
        protected bool CanCancel()
        {
            return true;
        }

        /// <summary>
        /// Cancel
        /// </summary>
        protected void Cancel()
        {
            // Result is left untouched, so the opener gets null unless something set it before.
            CloseAction?.Invoke();
        }

        /// <summary>
        /// For select bottom button
        /// </summary>
        public RelayCommand SelectCommand => selectCommand ??= new RelayCommand(Select, CanSelect);

        /// <summary>
        /// Can select (internal, for unit testing)
        /// </summary>
        /// <returns></returns>
        internal virtual bool CanSelect()
        {
            // Single mode needs exactly one item; multi mode needs at least one; a null selection
            // always gives false. Two items with AllowMultiSelect false disables Select.
            return SelectedItems != null && (!AllowMultiSelect ? SelectedItems.Count == 1 : SelectedItems.Any());
        }

        /// <summary>
        /// Select (internal, for testing)
        /// </summary>
        internal virtual void Select()
        {
            // ToList copies the selection, so later selection changes do not alter the returned
            // Result.
            Result = SelectedItems?.ToList();
            CloseAction?.Invoke();
        }

        #endregion

        #region Add / Edit / Delete

        // A selection dialog only selects: it neither adds, edits nor deletes items

        /// <inheritdoc/>
        protected override bool CanAdd() => false;

        /// <inheritdoc/>
        protected override Task AddAsync() => Task.CompletedTask;

        /// <inheritdoc/>
        protected override bool CanEdit(T? obj) => false;

        /// <inheritdoc/>
        protected override Task EditAsync(T? obj) => Task.CompletedTask;

        /// <inheritdoc/>
        protected override bool CanDelete(T? obj) => false;

        /// <inheritdoc/>
        protected override Task DeleteAsync(T? obj) => Task.CompletedTask;

        #endregion
    }

    /// <summary>
    /// For displaying A to Z and 0-9 characters and ranges
    /// </summary>
    [DebuggerDisplay("Display = {LettersDisplay}")]
    public class DirectoryEntryItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the constructor; no PropertyChanged is ever needed for it.
        /// </summary>
        private readonly int zIndex;

        /// <summary>
        /// A value used to control the zIndex display in CCDirectoryEntry
        /// </summary>
        public int ZIndex => zIndex;

        /// <summary>
        /// For CCDirectoryEntry <see cref="EntryConverter"/>
        /// </summary>
        public string LettersDisplay => Letters.Count != 0 ? Letters?.First()?.ToString() + "-" + Letters?.Last()?.ToString() : "#";

        /// <summary>
        /// List of letters available for this entry item
        /// </summary>
        internal List<string> Letters { get; private set; } = Array.Empty<string>().ToList();

        /// <summary>
        /// Create item for numbers, for all characters or with separate letters
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="forNumbers">For 0-9 numbers</param>
        /// <param name="forAll">For all characters</param>
        /// <param name="characters">Characters to display e.g. ABC, you can also add as param[] {"A","B","C"}</param>
        public DirectoryEntryItem(int index, bool forNumbers = false, bool forAll = false, params string[] characters)
        {
            zIndex = index;

            // forNumbers wins over forAll and characters. LettersDisplay then shows "0-9".
            if (forNumbers)
            {
                Letters = new List<string> { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
                return;
            }

            // forAll or null characters leave Letters empty, shown as "#". Otherwise the first and
            // last letters are shown, e.g. {"A","B","C"} gives "A-C".
            if (!forAll && characters != null)
            {
                // Copied, so later changes to the caller's array do not affect this item.
                Letters = new List<string>(characters);
            }
        }

        /// <summary>
        /// Create item with separate letters (characters=null for inactive items)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="characters"></param>
        public DirectoryEntryItem(int index, params string[] characters) : this(index, false, false, characters)
        {
        }

        /// <summary>
        /// One for PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Fire PropertyChanged for this entity
        /// </summary>
        /// <param name="propertyName"></param>
        public void FirePropertyChanged(string propertyName)
        {
            // Raised only on demand, because the properties notify nothing by themselves.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// For UI purposes. For some entries you need the english property name (probably wpf column header display path) and display which is french typically
    /// </summary>
    [DebuggerDisplay("Path = {SortMemberPath}, Display = {SortMemberDisplay}")]
    public class SortMemberValue : INotifyPropertyChanged
    {
        /// <summary>
        /// SortMemberPath for CollectionViewSource etc
        /// </summary>
        public string SortMemberPath { get; }

        /// <summary>
        /// Sort display
        /// </summary>
        public string SortMemberDisplay { get; }

        /// <summary>
        /// Creates a display value
        /// </summary>
        /// <param name="sortMemberPath">Sort member path e.g. CreatedBy</param>
        /// <param name="sortMemberDisplay">Sort display e.g. Créé par</param>
        public SortMemberValue(string sortMemberPath, string? sortMemberDisplay = null)
        {
            SortMemberPath = sortMemberPath;
            // A null or blank display falls back to the path: ("CreatedBy", null) displays
            // "CreatedBy".
            SortMemberDisplay = !string.IsNullOrWhiteSpace(sortMemberDisplay) ? sortMemberDisplay : sortMemberPath;
        }

        /// <summary>
        /// One for PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Fire PropertyChanged for this entity
        /// </summary>
        /// <param name="propertyName"></param>
        public void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
