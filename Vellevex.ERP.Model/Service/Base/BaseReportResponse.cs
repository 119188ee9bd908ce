/*
 * Abstract base for report responses, carrying the generated report as bytes.
 */
using System;


namespace Vellevex.ERP.Model.Service.Base
{
	public abstract class BaseReportResponse
    {
        public Byte[] ReportData { get; set; }
    }
}
