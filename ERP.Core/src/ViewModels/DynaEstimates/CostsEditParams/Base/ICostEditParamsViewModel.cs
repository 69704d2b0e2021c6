namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base
{
    /// <summary>
    /// A cost's parameters editor, as its window opens it: OnOpen loads the cost's values.
    /// </summary>
    public interface ICostEditParamsViewModel
    {
        void OnOpen();
    }
}
