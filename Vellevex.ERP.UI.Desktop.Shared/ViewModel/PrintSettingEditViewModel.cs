/*
 * Edits the print layout for one document type. The record is fetched and saved by DocumentType,
 * not by Id. Alongside the plain fields it offers lists of header and footer dispositions, system
 * fonts and font sizes, plus commands to pick or clear the header and footer images. A preview
 * command renders the current, possibly unsaved, settings to a PDF. The generated commands are
 * re-evaluated after a load and after each change to the edited item, because the remove commands
 * depend on whether image bytes are present.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Tools;
using Vellevex.ERP.UI.Desktop.Shared.Helper;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal partial class PrintSettingEditViewModel : FormViewModelBase<BPrintSettingToEdit>
    {
        /// <summary>
        /// Filled on the first read of the matching public property, so each enum-to-label list is
        /// built once per view model.
        /// </summary>
        private List<Tuple<DocumentHeaderDisposition, string>>? allDocumentHeaderDispositions;
        private List<Tuple<DocumentFooterDisposition, string>>? allDocumentFooterDispositions;


        /// <summary>
        /// The toolkit generates the public FontFamilies property, with change notification, from
        /// this field.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<FontFamily> fontFamilies;

        [ObservableProperty]
        private ObservableCollection<float> fontSizes;


        public override Geometry ViewGeometry => FindGeometry("PrinterPosWrenchOutline");

        public override string ViewTitle
        {
            get
            {
                if (ItemToEdit?.Id is null)
                    return "Nouveau paramètre d'impression";
                else
                    return "Modification d'un paramètre d'impression";
            }
        }

        public override string ViewSubtitle
        {
            get
            {
                // For an existing item the subtitle shows the name of its DocumentType value.
                if (ItemToEdit?.Id is null)
                    return "Création";
                else
                    return $"{ItemToEdit.DocumentType}";
            }
        }

        public List<Tuple<DocumentHeaderDisposition, string>> AllDocumentHeaderDispositions
        {
            get
            {
                if (allDocumentHeaderDispositions == null)
                    allDocumentHeaderDispositions = Model.Enum.Enums.DocumentHeaderDisposition_GetAll();

                // The null-forgiving operator reflects that the line above has just filled the
                // field.
                return allDocumentHeaderDispositions!;
            }
        }

        public List<Tuple<DocumentFooterDisposition, string>> AllDocumentFooterDispositions
        {
            get
            {
                if (allDocumentFooterDispositions == null)
                    allDocumentFooterDispositions = Model.Enum.Enums.DocumentFooterDisposition_GetAll();

                return allDocumentFooterDispositions!;
            }
        }

        public PrintSettingEditViewModel(DocumentType documentType)
        {
            ItemToEdit = new BPrintSettingToEdit { DocumentType = documentType };

            // Sorted by Source so the fonts appear in alphabetical order of family name.
            var sortedFontFamilies = Fonts.SystemFontFamilies.OrderBy(o => o.Source).ToList();
            FontFamilies = new ObservableCollection<FontFamily>(sortedFontFamilies);

            // A fixed set of point sizes, from 6 to 96, for the size pickers.
            FontSizes = new ObservableCollection<float>(new List<float> { 6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72, 96 });
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            if (ItemToEdit != null)
            {
                // Only DocumentType is passed, so each document type has one print setting. A null
                // response leaves the blank item from the constructor in place.
                var responseObject = await _serviceManager.PrintSettingGetForEditAsync(ItemToEdit.DocumentType);
                if (responseObject != null)
                {
                    ItemToEdit = responseObject;
                    // Needed because replacing ItemToEdit can change whether images exist, and
                    // that decides whether the remove commands are enabled.
                    RefreshCommands();
                }
            }

            return null;
        }

        public override void OnItemToEditPropertyChanged(PropertyChangedEventArgs e)
        {
            // Every change forwarded from the item re-evaluates all five commands. For example,
            // clearing Header_Image disables RemoveHeaderImageCommand.
            RefreshCommands();
        }

        private void RefreshCommands()
        {
            EditHeaderImageCommand.NotifyCanExecuteChanged();
            RemoveHeaderImageCommand.NotifyCanExecuteChanged();
            EditFooterImageCommand.NotifyCanExecuteChanged();
            RemoveFooterImageCommand.NotifyCanExecuteChanged();
            TestPrintSettingsCommand.NotifyCanExecuteChanged();
        }

        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }


        protected override async Task<Model.Service.Base.BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                return await _serviceManager.PrintSettingSaveAsync(ItemToEdit);
            }

            return null;
        }


        [RelayCommand(CanExecute = nameof(CanEditHeaderImage))]
        private void EditHeaderImage()
        {
            var dlg = new OpenFileDialog();
            dlg.Title = "Sélectionner une image";
            // The filter has three entries: all supported images first, then JPEG only, then PNG
            // only.
            dlg.Filter = "Images|*.jpg;*.jpeg;*.png" + $"|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg" + $"|Portable Network Graphic (*.png)|*.png";
            if (dlg.ShowDialog() == true)
            {
                // The file is read and converted to bytes only after the user confirms. Cancelling
                // leaves the current image in place.
                var selectedImage = ImageHelper.ReadImageFromDisk(dlg.FileName);

                if (ItemToEdit != null)
                    ItemToEdit.Header_Image = ImageHelper.BitmapImage_To_Byte(selectedImage);
            }
        }
        private bool CanEditHeaderImage()
        {
            return ItemToEdit != null;
        }


        [RelayCommand(CanExecute = nameof(CanRemoveHeaderImage))]
        private void RemoveHeaderImage()
        {
            if (ItemToEdit != null)
                ItemToEdit.Header_Image = null;
        }
        private bool CanRemoveHeaderImage()
        {
            // Enabled only when the item has header image bytes to remove.
            return ItemToEdit?.Header_Image != null;
        }


        [RelayCommand(CanExecute = nameof(CanEditFooterImage))]
        private void EditFooterImage()
        {
            var dlg = new OpenFileDialog();
            dlg.Title = "Sélectionner une image";
            dlg.Filter = "Images|*.jpg;*.jpeg;*.png" + $"|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg" + $"|Portable Network Graphic (*.png)|*.png";
            if (dlg.ShowDialog() == true)
            {
                var selectedImage = ImageHelper.ReadImageFromDisk(dlg.FileName);

                if (ItemToEdit != null)
                    ItemToEdit.Footer_Image = ImageHelper.BitmapImage_To_Byte(selectedImage);
            }
        }
        private bool CanEditFooterImage()
        {
            return ItemToEdit != null;
        }


        [RelayCommand(CanExecute = nameof(CanRemoveFooterImage))]
        private void RemoveFooterImage()
        {
            if (ItemToEdit != null)
                ItemToEdit.Footer_Image = null;
        }
        private bool CanRemoveFooterImage()
        {
            return ItemToEdit?.Footer_Image != null;
        }


        [RelayCommand(CanExecute = nameof(CanTestPrintSettings))]
        private async Task TestPrintSettingsAsync()
        {
            if (ItemToEdit != null)
            {
                // Sends the current, possibly unsaved, settings so the preview shows edits before
                // they are saved.
                var pdfData = await _serviceManager.PrintSettingPreviewAsync(ItemToEdit);
                if (pdfData != null)
                {
                    // When the service returns null, nothing is opened.
                    CommonFileTools.OpenByteArrayAsPdfFile("TestReport", pdfData, false);
                }
            }
        }
        private bool CanTestPrintSettings()
        {
            return ItemToEdit != null;
        }
    }
}
