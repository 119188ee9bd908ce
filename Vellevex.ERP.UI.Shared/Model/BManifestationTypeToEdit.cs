/*
 * Editable manifestation type with a title (Intitule) and an active flag. The constructor makes
 * new instances active, and both setters notify through the base SetProperty.
 */
namespace Vellevex.ERP.UI.Shared.Model
{
    public class BManifestationTypeToEdit : BObjectWithId
    {
        public BManifestationTypeToEdit()
        {
            IsActive = true;
        }

        private string _intitule;
        public string Intitule
        {
            get { return _intitule; }
            set { SetProperty(ref _intitule, value); }
        }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }
    }
}
