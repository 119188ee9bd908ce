/*
 * A batch of files with a TotalSize set apart from the Files list.
 */
using System.Collections.Generic;

namespace Vellevex.ERP.Model.DTO
{
    public class UploadToEdit
    {
        public long TotalSize { get; set; }
        public List<AppFileToEdit> Files { get; set; }
    }
}
