/*
 * Data holder pairing a sequence number, an optional machine and an integer output.
 */
using ERP.Database;

namespace ERP.Core.ViewModels.DynaEstimates.CasesLightEstimates;

public class MachineOutput
{
    public int Sequence { get; set; }
    public Machine? Machine { get; set; }
    public int Output { get; set; }
}
