/*
 * Print layout for one DocumentType: header and footer disposition, image, image height and text,
 * plus default font, legal and default notes, and accent colors.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class PrintSettingToEdit : ObjectWithId
    {
        public DocumentType DocumentType { get; set; }
        public DocumentHeaderDisposition? Header_Disposition { get; set; }
        /// <summary>
        /// Starts as the shared empty array, so an unset image is empty rather than null unless
        /// null is assigned. Footer_Image works the same way.
        /// </summary>
        public byte[] Header_Image { get; set; } = Array.Empty<byte>();
        public decimal? Header_ImageHeight { get; set; }
        public string Header_Text { get; set; }
        public DocumentFooterDisposition? Footer_Disposition { get; set; }
        public byte[] Footer_Image { get; set; } = Array.Empty<byte>();
        public decimal? Footer_ImageHeight { get; set; }
        public string Footer_Text { get; set; }
        /// <summary>
        /// Font family and size keep these initial values until set.
        /// </summary>
        public string Default_FontFamily { get; set; } = "Segoe UI";
        public float Default_FontSize { get; set; } = 12;
        public string LegalNotes { get; set; }
        public string DefaultDocumentNotes { get; set; }
        public string AccentColor { get; set; }
        public string AccentColorText { get; set; }
    }
}
