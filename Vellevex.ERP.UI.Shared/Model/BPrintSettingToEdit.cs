/*
 * Holds the editable print layout for one document type as observable properties: header and
 * footer disposition, image, image height and text, plus notes, accent colours and a default font.
 * The toolkit generates a public change-notifying property from each annotated private field.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BPrintSettingToEdit : BObjectWithId
    {
        [ObservableProperty]
        private DocumentType documentType;
        [ObservableProperty]
        private DocumentHeaderDisposition? header_Disposition;
        /// <summary>
        /// Computed on every read with no backing field, so bindings refresh only because the
        /// header_Image attribute also raises a change notification for this name.
        /// </summary>
        public bool HasHeaderImage { get => Header_Image != null; }
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasHeaderImage))]
        private byte[] header_Image;
        [ObservableProperty]
        private decimal? header_ImageHeight;
        [ObservableProperty]
        private string header_Text;
        [ObservableProperty]
        private DocumentFooterDisposition? footer_Disposition;
        public bool HasFooterImage { get => Footer_Image != null; }
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasFooterImage))]
        private byte[] footer_Image;
        [ObservableProperty]
        private decimal? footer_ImageHeight;
        [ObservableProperty]
        private string footer_Text;
        [ObservableProperty]
        private string legalNotes;
        [ObservableProperty]
        private string defaultDocumentNotes;
        [ObservableProperty]
        private string accentColor;
        [ObservableProperty]
        private string accentColorText;
        /// <summary>
        /// New instances start with Segoe UI at size 10 until another value is assigned.
        /// </summary>
        [ObservableProperty]
        private string default_FontFamily = "Segoe UI";
        [ObservableProperty]
        private float default_FontSize = 10.0f;
    }
}
