/*
 * Holds one article line of a nomenclature to simulate as a bindable object. Each setter goes
 * through SetProperty, which stores the value and raises change notification only when it differs,
 * so bound views refresh.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BArticleInNomenclatureToSimulate : ObservableObject
    {
        private int? _nomenclatureId;
        private ArticleInNomenclatureToList _article;
        /// <summary>
        /// Nullable, so an unset quantity stays distinct from zero.
        /// </summary>
        private decimal? _quantity;
        private int? _articleOrder;

        public int? NomenclatureId
        {
            get { return _nomenclatureId; }
            set { SetProperty(ref _nomenclatureId, value); }
        }
        public ArticleInNomenclatureToList Article
        {
            get { return _article; }
            set { SetProperty(ref _article, value); }
        }
        public decimal? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }
        public int? ArticleOrder
        {
            get { return _articleOrder; }
            set { SetProperty(ref _articleOrder, value); }
        }
    }
}
