/*
 * Invoice-specific attachment whose select and merge options depend on the invoice state and on
 * its inclusion in the composition.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class InvoiceSpecificAppFileToList : InvoiceAppFileToList
    {
        /// <summary>
        /// Selecting is allowed only while the invoice is in the Projet state; the checkbox also
        /// stays visible once the file is included in the composition.
        /// </summary>
        public bool IsSelectPossible { get => this.InvoiceState == InvoiceState.Projet; }
        public bool IsSelectVisible { get => this.InvoiceState == InvoiceState.Projet || IsIncludedInComposition; }
        /// <summary>
        /// This hides the base property: merging needs both inclusion in the composition and a PDF
        /// extension.
        /// </summary>
        public new bool IsMergedPossible { get => IsIncludedInComposition && base.IsMergedPossible; }
        public bool IsMergeEnabled { get => InvoiceState == InvoiceState.Projet; }
        public InvoiceState InvoiceState { get; set; }
        public int? Order { get; set; }
        public bool IsIncludedInComposition { get; set; }
    }
}
