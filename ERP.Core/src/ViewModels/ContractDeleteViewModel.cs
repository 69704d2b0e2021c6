/*
 * Deletes a contract through the shared base delete logic, then refilters the list the contract
 * came from so that list is refreshed straight after the removal.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Filters;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class ContractDeleteViewModel : BaseDeleteViewModel<ContractModel, Contract>
    {
        #region Constructors

        public ContractDeleteViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<ContractModel, Contract> editableListViewModel, ContractModel model) : base(editableListViewModel, model)
        {
        }

        #endregion Constructors

        #region Methods

        public override void Delete()
        {
            base.Delete();
            // The order matters here: the source list is filtered only after the base deletion has
            // run.
            SourceEditableListViewModel.Filter();
        }

        #endregion Methods
    }
}
