/*
 * Editable payment mode with a designation, a short name, a usage count, default and active flags
 * and a UseRib flag, all notifying through the base SetProperty.
 */
namespace Vellevex.ERP.UI.Shared.Model
{
    public class BPaymentModeToEdit : BObjectWithId
    {
        /// <summary>
        /// The base constructor runs first, then the mode is made active. IsDefault and UseRib
        /// start false, and the text fields and Usage start null.
        /// </summary>
        public BPaymentModeToEdit() : base()
        {
            IsActive = true;
        }

        private string _designation;
        public string Designation
        {
            get { return _designation; }
            set { SetProperty(ref _designation, value); }
        }

        private string _shortName;
        public string ShortName
        {
            get { return _shortName; }
            set { SetProperty(ref _shortName, value); }
        }

        /// <summary>
        /// Usage is a nullable 64-bit count that nothing in this class increments. IsDefault is a
        /// plain flag, and no code here keeps it true on only one mode.
        /// </summary>
        private long? _usage;
        public long? Usage
        {
            get { return _usage; }
            set { SetProperty(ref _usage, value); }
        }

        private bool _isDefault;
        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }
        private bool _useRib;
        public bool UseRib
        {
            get { return _useRib; }
            set { SetProperty(ref _useRib, value); }
        }
    }
}
