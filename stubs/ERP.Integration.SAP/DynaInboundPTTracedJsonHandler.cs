// Stand-in for the SAP bridge's trace of inventory documents (not shipped; it stores the trace in the SAP side's
// user-defined tables). Here the trace of the document is written to the program's trace output.
using System.Diagnostics;

namespace ERP
{
    public static class TracedJsonUDCObjects
    {
        public enum JsonMethodExecutedOptions
        {
            on_peticion_api
        }
    }
}

namespace ERP.Integration.SAP.DynaInboundProductTransaction.NetCoreBridge
{
    public static class DynaInboundPTTracedJsonHandler
    {
        public static void SaveJsonAsUdc(object productTransaction, string methodName, TracedJsonUDCObjects.JsonMethodExecutedOptions option, string json, object dbContext)
        {
            Trace.WriteLine($"{methodName} ({option}): {json}", "SAP");
        }
    }
}
