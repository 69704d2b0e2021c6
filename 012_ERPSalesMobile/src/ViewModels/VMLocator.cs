using Fennetix.Common.Data.Repositories;
using Fennetix.Common.MVVM;
using Fennetix.Common.Services.Client;
using ERP.Core.Mobile.Messages;
using ERP.Core.Mobile.Services;
using ERP.DAL.Mobile;
using ERP.Entities.Mobile;
using ERP.Lic;
using ERP.Sales.Mobile.Constants;

namespace ERP.Sales.Mobile.ViewModels
{
    /// <summary>
    /// Has no members, so there is nothing to locate through it.
    /// </summary>
    public class VMLocator
    {

    }
}
