using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.MultiBomAssembliesSubcontractorsHub
{
    /// <summary>
    /// View model of the multi-BOM assemblies subcontractors hub screen.
    /// </summary>
    public class MultiBomAssembliesSubcontractorsHubViewModel : BaseViewModel
    {
    }
}
