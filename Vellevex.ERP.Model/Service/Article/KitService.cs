/*
 * Request and response contracts for the kit save, get-for-edit, delete and search calls. Each
 * request pairs with a response built on the shared base types, and only the search request adds
 * fields of its own.
 */
using System;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Article
{
    #region Kits

    public class KitSaveRequest : BaseSaveRequest<KitToEdit>
    {
    }

    public class KitSaveResponse : BaseSaveResponse
    {
    }

    public class KitGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class KitGetForEditResponse : BaseGetByIdResponse<KitToEdit>
    {
    }

    public class KitDeleteRequest : BaseDeleteRequest
    {
    }

    public class KitDeleteResponse : BaseDeleteResponse
    {
        public KitDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }

    /// <summary>
    /// Kit search can filter by kit ids, by nomenclature ids, by active state and by an
    /// availability window whose bounds are nullable.
    /// </summary>
    public class KitSearchRequest : BaseSearchRequest
    {
        public bool? IsActive { get; set; }
        public int[] KitsIds { get; set; }
        public int[] NomenclatureIds { get; set; }
        public bool Availability_Check { get; set; }
        public DateTime? Availability_DateBegin { get; set; }
        public DateTime? Availability_DateEnd { get; set; }
    }

    public class KitSearchResponse : BaseSearchResponse<KitToList>
    {
    }


    #endregion
}
