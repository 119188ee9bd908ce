/*
 * Request setting, for one nomenclature simulation, an optional alternate nomenclature id and an
 * optional kit id.
 */
using Vellevex.ERP.Model.DTO;
using System;

namespace Vellevex.ERP.Model.Service.Document
{
	public class NomenclatureSimulationSetKitRequest
	{
		public Int32 NomenclatureSimulationId { get; set; }
		public Int32? AlternateNomenclatureId { get; set; }
		public Int32? KitId { get; set; }
	}
}
