/*
 * Editable article category: an optional Id, its Intitule text and an active flag.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class ArticleCategoryToEdit
    {
        public int? Id { get; set; }
        public string Intitule { get; set; }
        public bool IsActive { get; set; }
    }
}
