/*
 * Load and save shapes for the invoice settings.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Settings
{
    public class InvoiceSettingsGetForEditRequest : BaseGetByIdRequest
    {
        /// <summary>
        /// Hides the base Id with the constant 1 when it is read through this type. Read through a
        /// base-type reference, the base Id is returned instead.
        /// </summary>
        public new Int32 Id { get { return 1; } }
    }

    public class InvoiceSettingsGetForEditResponse : BaseGetByIdResponse<InvoiceSettingsToEdit>
    {

    }

    public class InvoiceSettingsSaveRequest : BaseSaveRequest<InvoiceSettingsToEdit>
    {
    }

    public class InvoiceSettingsSaveResponse : BaseSaveResponse
    {
    }
}
