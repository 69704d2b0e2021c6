/*
 * Edits an existing roll-cut job identified by its job number. The constructor stores the context,
 * order and job number before initialization, because the row list created on first use is
 * filtered by that job. Header fields are then loaded from the first row through the Set methods,
 * which store and notify without copying back to the rows. Deleting, and editing the production
 * date, are blocked once any row has a routing status, although a user granted a named secure
 * field may still change the date.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class RollCutProductionOrderJobEditViewModel : BaseRollCutProductionOrderJobViewModel
    {
        #region Backing Properties
        private DelegateCommand _deleteCommand;

        #endregion

        #region Visualization Properties
        /// <summary>
        /// Created once on first access; whether it can run follows CanDelete.
        /// </summary>
        public DelegateCommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new DelegateCommand(param => Delete(), param => CanDelete()));
        public bool HasProductionOrderRowRoutingStatus => RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels.Any(x=>x.HasProductionOrderRowRoutingStatus);
        /// <summary>
        /// On an empty row list this is true while the property above is false, so both read as
        /// having no routing status.
        /// </summary>
        public bool HasNoProductionOrderRowRoutingStatus => RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels.All(x=>!x.HasProductionOrderRowRoutingStatus);

	    public bool CanEditProductionDate
	    {
		    get
		    {
				// With no session the id falls back to 0, which skips the permission lookup below.
				int userId = SessionHandler.CurrentSession?.UserId ?? 0;
				int secureFieldId = DbContext.SecureFields.Where(x=>!x.IsDeleted && x.Name == "CanOverrideProductionDateBlock").Select(x=>x.Id).FirstOrDefault();

				// The override applies only when the secure field exists and a user is known, and
				// the user's grant must be visible, not read-only and not deleted.
				if(!MathExtensions.IsNullOrZero(secureFieldId) && !MathExtensions.IsNullOrZero(userId))
				{	
					bool isEnabled = DbContext.UserSecureFields.Where(x=>!x.IsDeleted && x.UserId == userId && x.SecureFieldId == secureFieldId && !x.IsReadOnly && x.IsVisible).Any();

					if(isEnabled)
						return true;
				}

				// Without the override, the date stays editable only while no row has a routing
				// status.
				return HasNoProductionOrderRowRoutingStatus;
			}
	    }
	    #endregion

		#region Functional Properties

	    #endregion
		#region Proxy Properties

		#endregion


		public RollCutProductionOrderJobEditViewModel(Action reloadContent, ErpDatabaseContainer dbContext, RollCutOrderModel rollCutOrderModel, int jobNumber)
		{
			RollCutOrderModel = rollCutOrderModel;
			DbContext = dbContext;
			ReloadContent = reloadContent;
			JobNumber = jobNumber;

			_initialize(RollCutOrderModel, DbContext);
		}

		private void _initialize(RollCutOrderModel rollCutOrderModel, ErpDatabaseContainer dbContext)
		{
			// Header values come from the first row of the job, so the job must have at least one
			// row, and that row must have an OriginalRollProductId for Value to succeed.
			var firstModel = RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels.FirstOrDefault();

			// SetRollProductId also starts loading the roll details in the background.
			SetRollProductId(firstModel.Entity.OriginalRollProductId.Value);
			SetProductionDate(firstModel.Entity.ProductionDate);
			SetCustomerReference(firstModel.Entity.CustomerReference);
			SetCustomerReferenceRow(firstModel.Entity.CustomerReferenceRow);
			SetCustomerReferenceDate(firstModel.Entity.CustomerReferenceDate);
			SetShouldSync(firstModel.Entity.ShouldSync);

			// Runs for every row of the job once the header has been loaded.
			foreach (var model in RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels)
			{
				model.SetOrGetSalesOrderRow(DbContext, RollCutOrderModel);
			}
		}

		#region Command Mapped Methods
		private bool CanDelete()
        {
            return HasNoProductionOrderRowRoutingStatus;
        }

        private async Task Delete()
        {
            // Rows are deleted only after the user confirms. ReloadContent, passed in from the
            // parent job list, then clears this editor and rebuilds the list.
            bool result = await DialogsManager.PromptDeletionDialog(Window);

            if (result)
            {
                var report = RollCutProductionOrderRowModel.DeleteMany(RollCutOrderModel.Entity, RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels.ToList(), DbContext);
                ReloadContent.Invoke();
            }
        }
        #endregion
    }
}
