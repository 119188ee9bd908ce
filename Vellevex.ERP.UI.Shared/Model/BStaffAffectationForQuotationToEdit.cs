/*
 * Wraps a StaffToList as a selectable row that also carries an optional count. The toolkit
 * generates AdditionalCount from the marked field.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Shared.Model.Base;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BStaffAffectationForQuotationToEdit : SelectableModel<StaffToList>
    {
        public BStaffAffectationForQuotationToEdit(StaffToList item, bool isSelected, bool isManager, int? additionalCount) : base(item, isSelected, isManager)
        {
            // This goes through the generated property, so the initial value also raises
            // notifications for both AdditionalCount and HasAdditionalCount.
            AdditionalCount = additionalCount;
        }

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasAdditionalCount))]
        int? additionalCount;

        /// <summary>
        /// HasAdditionalCount is computed, so it depends on the NotifyPropertyChangedFor attribute
        /// to refresh. Null or 0 gives false, 3 gives true, and -1 gives false.
        /// </summary>
        public bool HasAdditionalCount => AdditionalCount.GetValueOrDefault() > 0;
    }
}
