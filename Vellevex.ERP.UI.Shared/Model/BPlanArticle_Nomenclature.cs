/*
 * Models one nomenclature header of the planning grid, with its days and the kit rows beneath it.
 */
using System.Collections.Generic;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Extensions;

namespace Vellevex.ERP.UI.Shared.Model;

public class BPlanArticle_Nomenclature : ObjectBase
{
    public int NomenclatureId { get; set; }
    public string NomenclatureName { get; set; }
    public string NomenclatureColor { get; set; }
    public string InverseNomenclatureColor
    {
        get { return ColorHelper.IdealTextColor(NomenclatureColor); }
    }
    /// <summary>
    /// Spans one column per kit plus one; with no kits it still takes 2 columns.
    /// </summary>
    public int ColumnSpan
    {
        get
        {
            if (Kits.Count > 0)
            {
                return Kits.Count + 1;
            }
            return 2;
        }
    }
    public List<BPlanArticle_NomenclatureDay> NomenclatureDays { get; set; }
    public List<BPlanArticle_Kit> Kits { get; set; }

    public BPlanArticle_Nomenclature()
    {
        NomenclatureDays = new List<BPlanArticle_NomenclatureDay>();
        Kits = new List<BPlanArticle_Kit>();
    }
}
