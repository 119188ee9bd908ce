/*
 * Holds one kit line of a reservation as shown in an editor. Like the article line, it derives
 * directly from the toolkit's ObservableObject and has no Id of its own. It ties to its parent
 * through ReservationId and carries the kit's name and flag together with the nomenclature fields.
 * Every setter uses the toolkit's SetProperty, so a notification fires only when the value
 * actually changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BReservationKitToEdit : ObservableObject // Hérite de la classe base
    {
        private int? _reservationId;
        public int? ReservationId 
        { 
            get => _reservationId; 
            set => SetProperty(ref _reservationId, value); 
        }

        private int? _kitId;
        public int? KitId 
        { 
            get => _kitId; 
            set => SetProperty(ref _kitId, value); 
        }

        private string _kitName;
        public string KitName 
        { 
            get => _kitName; 
            set => SetProperty(ref _kitName, value); 
        }

        private bool _kitColor;
        public bool KitColor 
        { 
            get => _kitColor; 
            set => SetProperty(ref _kitColor, value); 
        }

        /// <summary>
        /// NomenclatureId is a string, while KitId and ReservationId are nullable ints, so callers
        /// must convert it when comparing it with numeric ids.
        /// </summary>
        private string _nomenclatureId;
        public string NomenclatureId 
        { 
            get => _nomenclatureId; 
            set => SetProperty(ref _nomenclatureId, value); 
        }

        private string _nomenclatureName;
        public string NomenclatureName 
        { 
            get => _nomenclatureName; 
            set => SetProperty(ref _nomenclatureName, value); 
        }

        private string _nomenclatureColor;
        public string NomenclatureColor 
        { 
            get => _nomenclatureColor; 
            set => SetProperty(ref _nomenclatureColor, value); 
        }
    }
}
