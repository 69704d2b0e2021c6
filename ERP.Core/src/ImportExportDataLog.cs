/*
 * Holds one import or export log entry as a message and a state text.
 */
using Fennetix.Common.Core;

namespace ERP.Core
{
    public class ImportExportDataLog : BindableBase
    {
        public string Message { get; set; }
        public string State { get; set; }
    }
}
