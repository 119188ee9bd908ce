/*
 * Adds nothing to EvenementBaseToList beyond a public parameterless constructor.
 */
using System.ComponentModel.DataAnnotations;

namespace Vellevex.ERP.Model.DTO
{
    public class EvenementArticleToList : EvenementBaseToList
    {
        public EvenementArticleToList()
        {
        }
    }
}
