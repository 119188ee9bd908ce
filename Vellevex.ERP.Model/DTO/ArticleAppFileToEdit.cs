/*
 * Extends the base file metadata with an ArticleId link and an Order value.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class ArticleAppFileToEdit : AppFileToEdit
    {
        public int? ArticleId { get; set; }
        public int? Order { get; set; }
    }
}
