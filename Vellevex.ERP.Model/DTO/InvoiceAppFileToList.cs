/*
 * Base for files attached to an invoice that keeps the IsSelected and IsMerged checkboxes
 * consistent: a merged file is always selected. Each setter stores its value, calls
 * FirePropertyChanged, and then fixes the other flag.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public abstract class InvoiceAppFileToList : AppFileToList
    {
        private bool isSelected;
        public int? InvoiceId { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            // Clearing the selection also clears IsMerged. The recursion stops there, because the
            // merged setter only acts when it is being turned on.
            set
            {
                isSelected = value;
                FirePropertyChanged("IsSelected");
                if (!isSelected && IsMerged)
                    IsMerged = false;
            }
        }

        private bool isMerged;

        public bool IsMerged
        {
            get => isMerged;
            // Turning merging on forces the selection on. The nested IsSelected setter then sees
            // that isMerged is true, so it changes nothing else.
            set
            {
                isMerged = value;
                FirePropertyChanged("IsMerged");
                if (isMerged && !IsSelected)
                    IsSelected = true;
            }
        }
        /// <summary>
        /// Only PDF files can be merged, matched without regard to case, for example ".PDF" or
        /// ".pdf".
        /// </summary>
        public bool IsMergedPossible => this.Extension is not null && this.Extension.ToLower() == ".pdf";
    }
}
