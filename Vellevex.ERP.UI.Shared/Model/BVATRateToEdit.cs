/*
 * Holds a VAT rate while it is being edited in the UI. Each setter goes through SetProperty, which
 * stores the value and raises change notification only when it differs.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BVATRateToEdit : BObjectWithId
    {
        /// <summary>
        /// Nullable, so a rate can stay unset instead of reading as zero.
        /// </summary>
        private decimal? _rate;
        private bool _isActive;
        private bool _isDefault;
        private string _accountingCode;

        public decimal? Rate
        {
            get => _rate;
            set => SetProperty(ref _rate, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }
        public bool IsDefault
        {
            get => _isDefault;
            set => SetProperty(ref _isDefault, value);
        }
        public string AccountingCode
        {
            get => _accountingCode;
            set => SetProperty(ref _accountingCode, value);
        }

        /// <summary>
        /// New rates start active.
        /// </summary>
        public BVATRateToEdit()
        {
            IsActive = true;
        }
    }
}
