/*
 * Declares VMLocator in the view-models namespace as a public class with no members.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.MVVM;
using Fennetix.Common.WebApi.Client;
using ERP.DAL.Mobile;
using ERP.Entities.Mobile;
using ERP.Lic;

namespace ERP.Sales.Mobile.ViewModels
{
    public class VMLocator
    {

    }
}
