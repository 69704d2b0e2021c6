using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The inbound document's edit screen, and the steps its add screen shares: the allowed issue
    /// dates and the suspension of the document.
    /// </summary>
    public partial class DynaInboundProductTransactionEditViewModel : BaseEditViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Loads the document by id in the screen's own context, as the outbound screen does, and
        /// its allowed issue dates (the user's product groups are for a rows list this screen does
        /// not hold).
        /// </summary>
        public DynaInboundProductTransactionEditViewModel(IEditableListViewModel<DynaInboundProductTransactionModel, ProductTransaction> editableListViewModel, int inboundProductTransactionId, List<int> userProductGroups = null)
            : base(editableListViewModel, inboundProductTransactionId)
        {
            Model = new(inboundProductTransactionId, DbContext);

            InitializeViewModel();
            _ = LoadPickerDates(Model, DbContext, null);
        }

        /// <summary>
        /// Loads the range the issue date may take, as the database gives it for the document
        /// (as the outbound screen loads its document dates). The date can be changed only when
        /// the database gives at least one bound; a missing lower bound becomes DateTime.MinValue
        /// and a missing upper bound today. notify, when given, runs once the range is set.
        /// </summary>
        public static async Task LoadPickerDates(DynaInboundProductTransactionModel model, ErpDatabaseContainer dbContext, Action<DynaInboundProductTransactionModel> notify)
        {
            var dateRange = await dbContext.GetProductTransactionAvailableDateRangeAsync(model.Entity.Id, DynaTransactionTypeModel.InboundTreatmentId);
            model.CanChangeIssueDate = dateRange != null && (dateRange.MinDate.HasValue || dateRange.MaxDate.HasValue);
            if (model.CanChangeIssueDate)
            {
                model.SetIssueDateRange(dateRange.MinDate ?? default(DateTime), dateRange.MaxDate ?? DateTime.Today);
            }

            notify?.Invoke(model);
        }

        /// <summary>
        /// Suspends the document: its live rows are set suspended (they are then not sent on) and
        /// saved.
        /// </summary>
        public static async Task Suspend(DynaInboundProductTransactionModel model, ErpDatabaseContainer dbContext, Window window)
        {
            foreach (var row in model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
            {
                row.IsSuspended = true;
            }

            await dbContext.SaveChangesAsync();
            model.NotifyPropertyChanged(nameof(model.IsSuspended));
        }
    }
}
