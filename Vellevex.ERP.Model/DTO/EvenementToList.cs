/*
 * Concrete event row that adds nothing to the shared base.
 */
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class EvenementToList : EvenementBaseToList
    {
    }
}
