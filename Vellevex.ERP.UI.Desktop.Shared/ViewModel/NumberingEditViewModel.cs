/*
 * Edits one numbering format. The record is loaded from the service by Id or by DocumentType, and
 * the user builds the format string by inserting bracketed tokens into a bound TextBox before
 * saving it back. After a successful save, the edited item becomes the dialog result. Each insert
 * command, and the text-changed command, re-evaluates all four insert commands, so the
 * automatic-number token can be inserted only while the text holds none.
 */
using CommunityToolkit.Mvvm.Input;
using HandyControl.Tools.Extension;
using System.Windows.Media;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;
using Vellevex.ERP.UI.Shared.Model;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel
{
    internal class NumberingEditViewModel : FormViewModelBase<BNumberingToEdit>, IDialogResultable<object>
    {
        public override Geometry ViewGeometry => FindGeometry("MapMarkerRadius");

        public override string ViewTitle
        {
            get
            {
                if (ItemToEdit?.Id is null)
                    return "Nouvelle numérotation";
                else
                    return "Modification d'une numérotation";
            }
        }

        public override string ViewSubtitle
        {
            get
            {
                if (ItemToEdit?.Id is null)
                    return "Création";
                else
                    return ItemToEdit.Title ?? "";
            }
        }

        public NumberingEditViewModel(int? numberingId = null)
        {
            // Only the Id is set here. While the Id is null, the titles show the creation texts
            // until RefreshCoreAsync replaces the item.
            ItemToEdit = new BNumberingToEdit { Id = numberingId };
        }

        public NumberingEditViewModel(DocumentType documentType)
        {
            // Used when the numbering is looked up by document type instead of by Id.
            // RefreshCoreAsync passes both keys to the service.
            ItemToEdit = new BNumberingToEdit { DocumentType = documentType };
        }

        protected override async Task<object?> RefreshCoreAsync()
        {
            if (ItemToEdit != null)
            {
                var responseObject = await _serviceManager.NumberingGetForEditAsync(ItemToEdit.Id, ItemToEdit.DocumentType);
                if (responseObject != null)
                {
                    // When the service returns null the locally built item is kept, so the form
                    // still opens with only the Id or DocumentType filled in.
                    ItemToEdit = responseObject;
                }
            }

            return null;
        }

        protected override async Task OnLoadedAsync()
        {
            await RefreshCoreAsync();
        }

        protected override async Task<Model.Service.Base.BaseSaveResponse?> SaveCoreAsync()
        {
            if (ItemToEdit != null)
            {
                var responseObject = await _serviceManager.NumberingSaveAsync(ItemToEdit);
                if (responseObject != null)
                {
                    // Writing the returned Id back switches the titles to the modification texts
                    // and makes later saves target the same record.
                    ItemToEdit.Id = responseObject.SavedItemId;
                    // Hands the saved item to whoever opened this view as a dialog. It is set only
                    // when the save returned a response.
                    Result = ItemToEdit;
                }

                return responseObject;
            }

            return null;
        }


        private RelayCommand<TextBox>? insertChampNumAutoCommand;
        public RelayCommand<TextBox> InsertChampNumAutoCommand => insertChampNumAutoCommand ??= new RelayCommand<TextBox>(tbx => { InsertText(tbx, "[N3]"); }, CanInsertChampNumAuto);
        private bool CanInsertChampNumAuto(TextBox? textBox)
        {
            // Disabled once any token from [N3] to [N9] is present. For example, "FA[A4]-[N5]"
            // matches and blocks a second number field, while "[N2]" or "[N10]" would not match.
            return textBox != null && !Regex.IsMatch(textBox.Text, @"\[N[3-9]\]");
        }


        private RelayCommand<TextBox>? insertChampAnnee2Command;
        public RelayCommand<TextBox> InsertChampAnnee2Command => insertChampAnnee2Command ??= new RelayCommand<TextBox>(tbx => { InsertText(tbx, "[A2]"); }, CanInsertChampAnnee2);
        private bool CanInsertChampAnnee2(TextBox? textBox) { return textBox != null; }


        private RelayCommand<TextBox>? insertChampAnnee4Command;
        public RelayCommand<TextBox> InsertChampAnnee4Command => insertChampAnnee4Command ??= new RelayCommand<TextBox>(tbx => { InsertText(tbx, "[A4]"); }, CanInsertChampAnnee4);
        private bool CanInsertChampAnnee4(TextBox? textBox) { return textBox != null; }


        private RelayCommand<TextBox>? insertChampMoisCommand;
        public RelayCommand<TextBox> InsertChampMoisCommand => insertChampMoisCommand ??= new RelayCommand<TextBox>(tbx => { InsertText(tbx, "[M2]"); }, CanInsertChampMois);
        private bool CanInsertChampMois(TextBox? textBox) { return textBox != null; }


        private void InsertText(TextBox? textBox, string textToInsert)
        {
            if (textBox != null)
            {
                textBox.InsertText(textToInsert);
            }

            // Runs even when textBox is null, so the automatic-number command is re-evaluated
            // against the new text after each insertion.
            NotifyActionsCanExecuteChanged();
        }

        private RelayCommand? _numFormatTextChangedCommand;
        /// <summary>
        /// Fired on edits of the format text, so typing or deleting a number token re-enables or
        /// disables its insert command. Its CanExecute always returns true.
        /// </summary>
        public RelayCommand NumFormatTextChangedCommand => _numFormatTextChangedCommand ??= new RelayCommand(NotifyActionsCanExecuteChanged, CanNotifyActions);
        private bool CanNotifyActions() { return true; }

        private void NotifyActionsCanExecuteChanged()
        {
            // Reading each property creates its command on first access, so these calls never meet
            // null.
            InsertChampAnnee4Command?.NotifyCanExecuteChanged();
            InsertChampAnnee2Command?.NotifyCanExecuteChanged();
            InsertChampMoisCommand?.NotifyCanExecuteChanged();
            InsertChampNumAutoCommand?.NotifyCanExecuteChanged();
        }

    }
}
