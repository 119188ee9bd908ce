namespace Vellevex.ERP.Model.DTO
{
	/// <summary>
	/// Shared shape for file rows tied to an article. Element rows implement it together with
	/// INomenclatureAppFileToList.
	/// </summary>
	public interface IArticleAppFileToList
	{
		/// <summary>Identifiant de l'article</summary>
		int? ArticleId { get; set; }

		/// <summary>Code de l'article</summary>
		string ArticleCode { get; set; }

		/// <summary>Nom de l'article</summary>
		string ArticleName { get; set; }
	}

	public interface INomenclatureAppFileToList
	{
		/// <summary>Identifiant de la nomenclature</summary>
		int? NomenclatureId { get; set; }

		/// <summary>Nom de la nomenclature</summary>
		string NomenclatureName { get; set; }
	}
}
