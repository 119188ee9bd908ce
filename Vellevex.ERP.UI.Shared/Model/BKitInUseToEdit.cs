/*
 * Extends the KitToList row with a NomenclatureSimulationId that raises no notification and a
 * UsagePercent whose setter notifies on every assignment, even an unchanged one.
 */
using System.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BKitInUseToEdit : KitToList, INotifyPropertyChanged
    {
        public int? NomenclatureSimulationId { get; set; }
        private decimal? usagePercent;
        public decimal? UsagePercent
        {
            get { return usagePercent; }
            set { usagePercent = value; FirePropertyChanged(nameof(UsagePercent)); }
        }
    }
}
