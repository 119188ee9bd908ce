/*
 * Contracts for editing and searching reservations. The save, get-for-edit and delete requests
 * each pair with a response on the shared base types, and the search request adds an optional date
 * window and a list of reservation ids.
 */
using System;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Service.Base;

namespace Vellevex.ERP.Model.Service.Article
{
    #region  Reservations EDIT

    public class ReservationSaveRequest : BaseSaveRequest<ReservationToEdit>
    {
    }

    public class ReservationSaveResponse : BaseSaveResponse
    {
    }

    public class ReservationGetForEditRequest : BaseGetByIdRequest
    {
    }

    public class ReservationGetForEditResponse : BaseGetByIdResponse<ReservationToEdit>
    {
    }

    public class ReservationDeleteRequest : BaseDeleteRequest
    {
    }

    public class ReservationDeleteResponse : BaseDeleteResponse
    {
        public ReservationDeleteResponse(DeleteAction deleteAction) : base(deleteAction)
        {
        }
    }
    #endregion

    #region  Reservations SEARCH


    public class ReservationSearchRequest : BaseSearchRequest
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
        /// Defaults to null; the dates above are nullable too, so a search request can be sent with
        /// no filter set.
        /// </summary>
        public int[] ReservationsIds { get; set; }

    } 
    

    #endregion
}
