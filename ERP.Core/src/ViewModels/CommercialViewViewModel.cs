/*
 * Pairs one CommercialModel with the list view model that owns it, passing both to
 * BaseViewViewModel and adding nothing of its own.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
namespace ERP.Core.ViewModels
{
    public class CommercialViewViewModel : BaseViewViewModel<CommercialModel, Database.Commercial>
    {
        public CommercialViewViewModel(IViewListViewModel<CommercialModel, Database.Commercial> viewListViewModel, CommercialModel model) : base(viewListViewModel, model)
        {
        }
    }
}
