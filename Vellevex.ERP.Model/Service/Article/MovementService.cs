/*
 * Contracts for editing and searching stock movements. The save, get-for-edit and delete requests
 * each pair with a response on the shared base types, and the search request adds a date window
 * and id lists.
 */
using System;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Article
{
    #region Mouvements EDIT

    public class MovementSaveRequest : BaseSaveRequest<MovementToEdit>
    {
    }

    public class MovementSaveResponse : BaseSaveResponse
    {
    }

    public class MovementGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class MovementGetForEditResponse : BaseGetByIdResponse<MovementToEdit>
    {
    }

    public class MovementDeleteRequest : BaseDeleteRequest
    {
    }

    public class MovementDeleteResponse : BaseDeleteResponse
    {
        /// <summary>
        /// Passes the DeleteAction through to BaseDeleteResponse unchanged.
        /// </summary>
        public MovementDeleteResponse(DeleteAction action) : base(action)
        {
        }
    }
    #endregion


    #region Mouvements SEARCH
    public class MovementSearchRequest : BaseSearchRequest
    {

        /// <summary>
        /// Si renseigné, filtre la recherche du début du mouvement
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Si renseigné, filtre la recherche de la fin du mouvement
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Both id arrays default to null, and the dates are nullable, so an unset field carries no
        /// value for the search.
        /// </summary>
        public int[] ArticlesIds { get; set; }
        public int[] KitsIds { get; set; }

    } 
    public class MovementSearchResponse : BaseSearchResponse<MovementToList>
    {
    }
    #endregion
}
