namespace Vellevex.ERP.Model.DTO
{
	/// <summary>
	/// Objet quelconque, correspondant à un objet 'metier', avec un Id
	/// </summary>
	public abstract class ObjectWithId : ObjectBase
	{
		public int Id { get; set; }

		/// <summary>
		/// Objects match by Id alone, even across different derived types. Anything that is not an
		/// ObjectWithId never matches.
		/// </summary>
		public override bool EqualsForSelection(ObjectBase objectToCompare)
		{
			if (objectToCompare != null && objectToCompare is ObjectWithId other)
				return other.Id == this.Id;

			return false;
		}
	}
}
