/*
 * One extra cost line of a nomenclature, made of its own Id, the owning NomenclatureId, a
 * free-text Designation and a nullable Cost amount, with toolkit ObservableObject notifications.
 * These rows live in BNomenclatureToEdit.OtherCosts, which Init creates empty when missing.
 * Nothing here requires Designation or Cost to be set.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BOtherCostToEdit : ObservableObject
    {
        private int? _id;
        public int? Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int? _nomenclatureId;
        public int? NomenclatureId
        {
            get { return _nomenclatureId; }
            set { SetProperty(ref _nomenclatureId, value); }
        }

        private string? _designation;
        public string? Designation
        {
            get { return _designation; }
            set { SetProperty(ref _designation, value); }
        }

        private decimal? _cost;
        public decimal? Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value); }
        }

    }
}
