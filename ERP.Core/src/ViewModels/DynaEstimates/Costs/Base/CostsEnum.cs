namespace ERP.Core.ViewModels.DynaEstimates.Costs.Base
{
    /// <summary>
    /// The codes of the estimate costs, as Cost.Code stores them (see BaseCost.GetCostClass):
    /// read by name, e.g. CostsEnum.CARTA.ToString() is "CARTA".
    /// </summary>
    public enum CostsEnum
    {
        CARTA,
        AGGCARTA,
        CRTINO,
        CRT,
        FIXPROD,
        VARPROD,
        AMMPROD,
        FIXAVV,
        VARAVV,
        AMMAVV,
        DISC1,
        DISC2,
        SLSCMM,
        TRSP,
        MATMAC,
        COMM,
        SPECPRODAVV
    }
}
