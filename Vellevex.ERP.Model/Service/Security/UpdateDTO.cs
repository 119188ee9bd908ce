/*
 * Request and response for checking an application version against the latest available one.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Security
{
    public class CheckForUpdateRequest
    {
        public String? AppName { get; set; }
        public String AppVersion { get; set; }
    }

    public class CheckForUpdateResponse
    {
        public Boolean? IsUpToDate { get; set; }
        public String? AppName { get; set; }
        public String NewAppVersion { get; set; }
        public String? NewAppDownloadUri { get; set; }
        public List<String> Errors { get; set; }
        /// <summary>
        /// A null Errors counts as zero, so null or empty gives false and a list with one entry
        /// gives true.
        /// </summary>
        public Boolean HasErrors { get { return (Errors?.Count ?? 0) > 0; } }

        public CheckForUpdateResponse() : base()
        {
            // Starting with an empty list keeps HasErrors false until an error is added.
            Errors = new List<String>();
        }
    }
}
