/*
 * Single settings record holding the CPRO OAuth client settings and the CPRO API technical account
 * and base address.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceSettingsToEdit : ObjectWithId
    {
        /// <summary>
        /// Reading Id through this type always gives 1; the new modifier hides any inherited Id.
        /// </summary>
        public new int Id => 1;
        public string CPRO_OAuth_TokenUri { get; set; }
        public string CPRO_OAuth_ClientId { get; set; }
        public string CPRO_OAuth_ClientSecret { get; set; }
        public string CPRO_OAuth_Scopes { get; set; }
        public string CPRO_API_TechAccountLogin { get; set; }
        public string CPRO_API_TechAccountPwd { get; set; }
        public string CPRO_API_BaseAddress { get; set; }
    }
}
