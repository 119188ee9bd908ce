/*
 * Monthly budget amounts, grouped per year by BudgetYearToEdit.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vellevex.ERP.Model.DTO
{
    public class BudgetToEdit
    {
        public int? Id { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public decimal? Amount { get; set; }
    }
    
    public class BudgetYearToEdit
    {
        public List<BudgetToEdit> Budgets { get; set; }
        /// <summary>
        /// Null when Budgets is null, 0 when the list is empty, and the shared Year when every
        /// entry matches. Two or more distinct years make SingleOrDefault throw
        /// InvalidOperationException.
        /// </summary>
        public int? Year => Budgets?.Select(o => o.Year).Distinct().SingleOrDefault();
    }
}
