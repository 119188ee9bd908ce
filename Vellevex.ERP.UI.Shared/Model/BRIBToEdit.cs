/*
 * Holds the editable fields of one bank account record for a form. Every property is backed by a
 * private field and written through the inherited SetProperty, so bindings are told when a value
 * changes. No property checks or reformats its value: IBAN, BicSwift, Code, Guichet, Compte and
 * Cle are stored exactly as the user gives them.
 */
namespace Vellevex.ERP.UI.Shared.Model
{
    public class BRIBToEdit : BObjectWithId
    {
        /// <summary>
        /// The constructor goes through the IsActive property rather than the field, so a new
        /// record starts active and raises a change notification from false to true.
        /// </summary>
        public BRIBToEdit()
        {
            IsActive = true;
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private string _banque;
        public string Banque
        {
            get => _banque;
            set => SetProperty(ref _banque, value);
        }

        private string _code;
        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }

        private string _guichet;
        public string Guichet
        {
            get => _guichet;
            set => SetProperty(ref _guichet, value);
        }

        private string _compte;
        public string Compte
        {
            get => _compte;
            set => SetProperty(ref _compte, value);
        }

        private string _cle;
        public string Cle
        {
            get => _cle;
            set => SetProperty(ref _cle, value);
        }

        /// <summary>
        /// IsDefault is a plain flag on this one record. Nothing here clears it on other records,
        /// so a caller that allows only one default has to enforce that itself.
        /// </summary>
        private bool _isDefault;
        public bool IsDefault
        {
            get => _isDefault;
            set => SetProperty(ref _isDefault, value);
        }

        private bool _isActive;
        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        private string _iban;
        public string IBAN
        {
            get => _iban;
            set => SetProperty(ref _iban, value);
        }

        private string _bicSwift;
        public string BicSwift
        {
            get => _bicSwift;
            set => SetProperty(ref _bicSwift, value);
        }
    }
}
