/*
 * One kit entry of a movement, storing the kit and its nomenclature as flat id, name and color
 * fields with toolkit ObservableObject change notification. Nothing here picks between KitColor
 * and NomenclatureColor the way BKitToEdit.ColorToUse does, so a consumer chooses which to show.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BMovementKitToEdit : ObservableObject
    {
        private int? _movementId;
        public int? MovementId
        {
            get { return _movementId; }
            set { SetProperty(ref _movementId, value); }
        }

        private int? _kitId;
        public int? KitId
        {
            get { return _kitId; }
            set { SetProperty(ref _kitId, value); }
        }

        private string _kitName;
        public string KitName
        {
            get { return _kitName; }
            set { SetProperty(ref _kitName, value); }
        }

        private string _kitColor;
        public string KitColor
        {
            get { return _kitColor; }
            set { SetProperty(ref _kitColor, value); }
        }

        /// <summary>
        /// The nomenclature fields are independent of the kit fields, and no code here checks that
        /// they describe the kit's own nomenclature.
        /// </summary>
        private int? _nomenclatureId;
        public int? NomenclatureId
        {
            get { return _nomenclatureId; }
            set { SetProperty(ref _nomenclatureId, value); }
        }

        private string _nomenclatureName;
        public string NomenclatureName
        {
            get { return _nomenclatureName; }
            set { SetProperty(ref _nomenclatureName, value); }
        }

        private string _nomenclatureColor;
        public string NomenclatureColor
        {
            get { return _nomenclatureColor; }
            set { SetProperty(ref _nomenclatureColor, value); }
        }
    }
}
