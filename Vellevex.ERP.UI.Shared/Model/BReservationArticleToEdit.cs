/*
 * Holds one article line of a reservation as shown in an editor. The class derives directly from
 * the toolkit's ObservableObject, not from BObjectWithId, so it has no Id of its own.
 * ReservationId ties the line to its parent reservation, and the Article fields carry the values
 * that are displayed. Each setter goes through the toolkit's SetProperty, which compares the old
 * and new values and raises PropertyChanging and PropertyChanged only when they differ.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BReservationArticleToEdit : ObservableObject // Hérite de la classe base
    {
        private int? _reservationId;
        public int? ReservationId 
        { 
            get => _reservationId; 
            set => SetProperty(ref _reservationId, value); 
        }

        /// <summary>
        /// Quantity is nullable, so null means no quantity has been entered, which is different
        /// from zero.
        /// </summary>
        private decimal? _quantity;
        public decimal? Quantity 
        { 
            get => _quantity; 
            set => SetProperty(ref _quantity, value); 
        }

        private int? _articleId;
        public int? ArticleId 
        { 
            get => _articleId; 
            set => SetProperty(ref _articleId, value); 
        }

        /// <summary>
        /// As a non-nullable bool, ArticleIsActive is false on a new line until a caller sets it.
        /// </summary>
        private bool _articleIsActive;
        public bool ArticleIsActive 
        { 
            get => _articleIsActive; 
            set => SetProperty(ref _articleIsActive, value); 
        }

        private string _articleCode;
        public string ArticleCode 
        { 
            get => _articleCode; 
            set => SetProperty(ref _articleCode, value); 
        }

        private string _articleName;
        public string ArticleName 
        { 
            get => _articleName; 
            set => SetProperty(ref _articleName, value); 
        }

        private UnitType? _articleUnitType;
        public UnitType? ArticleUnitType 
        { 
            get => _articleUnitType; 
            set => SetProperty(ref _articleUnitType, value); 
        }
    }
}
