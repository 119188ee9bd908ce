/*
 * A movement of a given MovementType on a date, with a comment and two sequences, its article
 * lines and its kits, whose items each carry MovementId.
 */
using System;
using System.Collections.Generic;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class MovementToEdit
    {
        public int? Id { get; set; }
        public MovementType MovementType { get; set; }
        public DateTime? MovementDate { get; set; }
        public string Comment { get; set; }
        
        public IEnumerable<MovementArticleToEdit> MovementsArticles { get; set; }
        public IEnumerable<MovementKitToEdit> MovementsKits { get; set; }
    }
}
