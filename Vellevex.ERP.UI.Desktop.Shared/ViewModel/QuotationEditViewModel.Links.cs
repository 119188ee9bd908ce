/*
 * Sets a quotation line's app file as selected, and copies its merged flag, from the matching
 * entry in the quotation's app files; also holds a small class pairing a level with an index.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Office.Interop.Excel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Extensions;
using Vellevex.ERP.Model.Service.Document;
using Vellevex.ERP.UI.Desktop.Shared.ViewModel.Base;
using Vellevex.ERP.UI.Shared;
using Vellevex.ERP.UI.Shared.Extensions;
using static Vellevex.ERP.UI.Shared.Extensions.MailHelper;
using Vellevex.ERP.UI.Shared.Model;

namespace Vellevex.ERP.UI.Desktop.Shared.ViewModel;

public partial class QuotationEditViewModel : FormViewModelBase<BQuotationToEdit>
{



   

    private void AutoSelectQuotationAppFilesForQuotationLine(QuotationElementAppFileToList qeaf)
    {
        // Matches AppFileId to the line file's Id and takes the first match; a null item or list
        // gives no match.
        var qaf = ItemToEdit?.QuotationAppFiles?.FirstOrDefault(b => b.AppFileId == qeaf.Id);
        qeaf.IsSelected = qaf is not null;
        // With no match, IsMerged is reset to false.
        qeaf.IsMerged = qaf?.IsMerged ?? false;
    }

    #region Links

    private class LevelIndex
    {
        public short Level { get; set; }
        public int IndexValue { get; set; }
    }

    #endregion Links

    
}
