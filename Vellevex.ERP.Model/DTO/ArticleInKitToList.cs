/*
 * Article row used inside a kit; the copy constructor takes id, active flag, code, name, store
 * quantities and unit type from any ArticleToListBase, leaving Designation, category, price, Unity
 * and accounting code unset.
 */
namespace Vellevex.ERP.Model.DTO
{
    public class ArticleInKitToList : ArticleToListBase
    {
        public ArticleInKitToList()
        {
        }

        public ArticleInKitToList(ArticleToListBase src)
        {
            Id = src.Id;
            IsActive = src.IsActive;
            Code = src.Code;
            Name = src.Name;
            StoreTotalQuantity = src.StoreTotalQuantity;
            StoreCurrentQuantity = src.StoreCurrentQuantity;
            StoreAlertQuantity = src.StoreAlertQuantity;
            UnitType = src.UnitType;
        }
    }
}
