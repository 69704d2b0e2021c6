using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model of the DOLE importer window; the orders themselves are imported by DOLEHelper.
    /// </summary>
    public class DOLEImporterViewModel : BaseViewModel
    {
    }
}
