/*
 * Holds an editable staff profile.
 */
namespace Vellevex.ERP.UI.Shared.Model
{
    public class BStaffProfileToEdit : BObjectWithId
    {
        private string _name;
        public string Name
        {
            get => _name;
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        /// The field initializer makes a new profile start active. HasLunchPrime starts false.
        /// </summary>
        private bool _isActive = true;
        public bool IsActive
        {
            get => _isActive;
            set { SetProperty(ref _isActive, value); }
        }

        private bool _hasLunchPrime;
        public bool HasLunchPrime
        {
            get => _hasLunchPrime;
            set { SetProperty(ref _hasLunchPrime, value); }
        }
    }
}
