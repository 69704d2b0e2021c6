/*
 * Dialog that edits the Value and ValuePercentage of a DynamicDiscountCost, buffered in Params as
 * in the other cost dialogs. It also offers a command that writes the buffered values straight to
 * the linked EstimateStructureDetail row in the database, separate from the dialog's own save.
 * That command is enabled only when a UserSecureFields record for
 * "CanUpdateStructureParamsFromEstimate" exists that is visible, not read-only and not deleted.
 * The record is looked up first for the logged-in user and otherwise for the current role.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    public class DynamicDiscountCostEditParamsViewModel : BaseCostEditParamsViewModel<DynamicDiscountCost>
    {
        private DynamicDiscountCostParams _params;
        public DynamicDiscountCostParams Params
        {
            get
            {
                if (_params == null)
                {
                    _params = new DynamicDiscountCostParams();
                }
                return _params;
            }
        }

        private DelegateCommand _updateStructureCommand;
        public DelegateCommand UpdateStructureCommand
        {
            get
            {
                if (_updateStructureCommand == null)
                {
                    _updateStructureCommand = new DelegateCommand(
                        param => UpdateStructure(),
                        param => CanUpdateStructure());
                }
                return _updateStructureCommand;
            }
        }

        /// <summary>
        /// Runs database queries each time the command's CanExecute is evaluated.
        /// </summary>
        private bool CanUpdateStructure()
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int loggedUserId = SessionHandler.CurrentSession.UserId;
                // When a user id is present, the user-level answer is returned even if it is
                // false, so the role check below is reached only without a user id.
                if (!((int?)loggedUserId).IsNullOrZero())
                {
                    return context.UserSecureFields.Where(x => x.UserId == loggedUserId &&
                                                           x.SecureField.Name == "CanUpdateStructureParamsFromEstimate" &&
                                                           x.IsVisible &&
                                                           !x.IsReadOnly &&
                                                           !x.IsDeleted)
                                               .Any();
                }

                // Same conditions as above, matched on RoleId instead of UserId.
                int currentRoleId = SessionHandler.RoleId;
                if (!((int?)currentRoleId).IsNullOrZero())
                {
                    return context.UserSecureFields.Where(x => x.RoleId == currentRoleId &&
                                                           x.SecureField.Name == "CanUpdateStructureParamsFromEstimate" &&
                                                           x.IsVisible &&
                                                           !x.IsReadOnly &&
                                                           !x.IsDeleted)
                                               .Any();
                }

                // With neither a user id nor a role id, the command stays disabled.
                return false;
            }
        }

        /// <summary>
        /// Uses the live Params buffer rather than Cost.Params, so values not yet saved in the
        /// dialog still reach the structure row. Cost and ChangedModels are left as they are.
        /// </summary>
        private void UpdateStructure()
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws InvalidOperationException if no structure detail with that id
                // exists.
                EstimateStructureDetail estimateStructureDetail = context.EstimateStructureDetails.Where(x => x.Id == Cost.EstimateStructureDetailModel.Entity.Id).First();
                estimateStructureDetail.DynamicCostValue = Params.Value;
                // Stores ValuePercentage in LinkedCostPercent; for example, a Value of 10 and a
                // ValuePercentage of 5 become DynamicCostValue 10 and LinkedCostPercent 5.
                estimateStructureDetail.LinkedCostPercent = Params.ValuePercentage;

                int saveResult = context.SaveChanges();
                // The success notification is sent only when SaveChanges does not return -1.
                if(saveResult != -1)
                {
                    NotificationAlertManager.Send(string.Empty, Resources.Entities_TripRow_Properties_Edited_Label + "!", Notification.Wpf.NotificationType.Success);
                }
            }
        }

        public DynamicDiscountCostEditParamsViewModel(DynamicDiscountCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {

        }

        public override void OnOpen()
        {
            // Both parameters are copied in, so the buffer starts in step with the cost.
            Params.Value = Cost.Params.Value;
            Params.ValuePercentage = Cost.Params.ValuePercentage;
        }

        public override void OnSave()
        {
            // Both values are written back together when the user saves through the base Save.
            Cost.Params.Value = Params.Value;
            Cost.Params.ValuePercentage = Params.ValuePercentage;
        }
    }
}
