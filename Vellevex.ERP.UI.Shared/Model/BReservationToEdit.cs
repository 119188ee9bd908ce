/*
 * Holds an editable reservation: its date range, its comment and its article and kit lines. The
 * scalar properties notify through the inherited SetProperty.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BReservationToEdit : BObjectWithId
    {
        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }

        private string _comment;
        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        /// <summary>
        /// Both collections start as null because neither has an initializer, so a caller must
        /// assign one before adding lines. Assigning a new collection raises PropertyChanged.
        /// Adding or removing lines does not, and is reported only by the collection's own
        /// CollectionChanged event.
        /// </summary>
        private ObservableCollection<BReservationArticleToEdit> _reservationArticles;
        public ObservableCollection<BReservationArticleToEdit> ReservationArticles
        {
            get => _reservationArticles;
            set => SetProperty(ref _reservationArticles, value);
        }

        private ObservableCollection<BReservationKitToEdit> _reservationKits;
        public ObservableCollection<BReservationKitToEdit> ReservationKits
        {
            get => _reservationKits;
            set => SetProperty(ref _reservationKits, value);
        }
    }
}
