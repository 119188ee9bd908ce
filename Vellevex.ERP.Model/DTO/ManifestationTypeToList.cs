/*
 * Event type row with its label and an active flag.
 */
using System;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public class ManifestationTypeToList : ObjectWithId
    {
        public string Intitule { get; set; }
        public Boolean IsActive { get; set; }
    }
}
