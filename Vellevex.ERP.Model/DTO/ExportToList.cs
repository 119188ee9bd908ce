/*
 * Export batch row whose download file name comes from its export date.
 */
using System;

namespace Vellevex.ERP.Model.DTO
{
    public class ExportToList : ObjectWithId
    {
        public DateTime? ExportDate { get; set; }
        public string ExportContent { get; set; }
        /// <summary>
        /// Example: a date at 14:05 on the first of a month gives Export_…0102 05.txt-style digits
        /// from the pattern; a null date yields "Export_.txt".
        /// </summary>
        public string ExportFileName  => $"Export_{ExportDate?.ToString("yyyyMMddhhmm")}.txt";
    }

    
}
