using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    /// <summary>
    /// represent an item of the main menu of the UI.
    /// </summary>
    public class MenuItemViewModel : ViewModelBase
    {
        // icon of the menu item
        private Geometry _icon = Geometry.Empty;

        /// <summary>
        /// Left unset here; the constructor assigns it through Title.
        /// </summary>
        private string title;

        /// <summary>
        /// Gets or sets the title of the menu item displayed to users.
        /// </summary>
        public string Title
        {
            get => this.title;
            set => this.SetProperty(ref this.title, value);
        }

        /// <summary>
        /// Gets or sets the icon of the menu item.
        /// </summary>
        public Geometry Icon
        {
            get => this._icon;
            set => this.SetProperty(ref this._icon, value);
        }

        /// <summary>
        /// Gets a func to instanciate the choosed view model.
        /// </summary>
        public Func<ViewModelBase> CreateViewModel { get; }

        // status of the item UI (selected or not)
        private bool _isSelected;

        /// <summary>
        /// Gets an indicator about the item selection state.
        /// </summary>
        public bool IsSelected
        {
            get => this._isSelected;
            set => this.SetProperty(ref this._isSelected, value);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="icon"></param>
        /// <param name="createViewModel"></param>
        public MenuItemViewModel(string title, Geometry icon, Func<ViewModelBase> createViewModel) : base(null)
        {
            // Assigned through the properties so the values go through SetProperty, as later
            // changes do.
            this.Title = title;
            this.Icon = icon;
            // Only the factory is stored. The view model is built when the caller invokes it, and
            // the factory cannot be replaced afterwards.
            this.CreateViewModel = createViewModel;
        }

        /// <summary>
        /// The menu item has nothing to load, so a refresh yields null.
        /// </summary>
        protected override Task<Object> RefreshCoreAsync()
            => Task.FromResult<Object>(null);
    }
}
