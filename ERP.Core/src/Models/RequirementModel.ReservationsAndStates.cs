/*
 * Runs the requirement workflow. It appends requirements to a purchase quote, groups them into
 * reservations, assigns suppliers, rejects, splits and restores them, and answers availability
 * questions. Status changes made here go through SetRequirementState, which reads its status ids
 * from AppSettings keys. Split links two children to a parent through FatherRequirementId, and the
 * sibling, restore and deletion-confirmation methods follow that link to the other live child of
 * the same parent. Some methods work on the context they are given, while HasBeenDeleted,
 * IsUnavailable, GetSameStockCorrugatedSheet and ConfirmChildDeletion open their own short-lived
 * context from the selected connection string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Boolean = System.Boolean;

using static ERP.Domain.Utilities.MathExtensions.MathExtensions;

namespace ERP.Core.Models
{
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Appends one row per checked requirement to an existing purchase quote, then saves, and
        /// returns that quote as a one-element list. First throws when the quote id is missing or
        /// marked deleted, so the caller gets an exception rather than an empty list.
        /// </summary>
        private static List<PurchaseQuote> _queuePurchaseQuotes(int purchaseQuoteId, List<int> checkedIds,
            ErpDatabaseContainer dbContext)
        {
            // Including PurchaseQuoteRows loads the quote's existing rows, so the returned quote
            // carries them together with the rows added below.
            var purchaseQuote = dbContext.PurchaseQuotes.Include(nameof(PurchaseQuote.PurchaseQuoteRows))
                .Where(x => x.Id == purchaseQuoteId && !x.IsDeleted).First();
            // Contains becomes a membership filter. Ids that match no requirement are skipped, and
            // a repeated id still yields that requirement only once.
            var checkedRequirements = dbContext.Requirements.Where(x => checkedIds.Contains(x.Id)).ToList();
            foreach (var requirement in checkedRequirements)
            {
                purchaseQuote.PurchaseQuoteRows.Add(_buildPurchaseQuoteRowFromRequirement(purchaseQuoteId, requirement,
                    dbContext));
            }
            // One SaveChanges call persists all the new rows together.
            dbContext.SaveChanges();

            return new List<PurchaseQuote>()
            {
                purchaseQuote
            };
        }

        /// <summary>
        /// The id-based overload hands the whole job to RequirementHelper and returns its result
        /// unchanged.
        /// </summary>
        public static bool CreateReservations(List<int> checkedModelsIds, ErpDatabaseContainer dbContext)
        {
            return RequirementHelper.CreateReservations(checkedModelsIds, dbContext);
        }

        /// <summary>
        /// Builds one Reservation for each distinct pair of order and job number among the checked
        /// models, with one row per requirement in that pair. Each requirement is marked
        /// AcceptedRequest along the way. Any exception is written to the console and turns into a
        /// false result.
        /// </summary>
        public static bool CreateReservations(ObservableCollection<RequirementModel> checkedModels,
            ErpDatabaseContainer databaseContainer)
        {
            try
            {
                string reservationList = "";
                foreach (var model in checkedModels)
                {
                    // Loads each requirement's production order row with its Order, and its
                    // product, because the grouping and the row fields below read them. A
                    // requirement without a matching row makes First throw, and the method then
                    // returns false.
                    model.Entity.ProductionOrderRow = databaseContainer.ProductionOrderRows.Include(nameof(Order))
                        .First(x => x.Id == model.Entity.ProductionOrderRowId);
                    model.Entity.Product =
                        databaseContainer.Products.First(x => x.Id == model.Entity.ProductId);
                }
                // Deposit used when a requirement has no deposit of its own. If no deposit has the
                // configured code, deposit is null and such rows get DepositId 0.
                string depositCode = AppSettings.GetValue("DepositInformations.PurchaseOrdersDepositCode");
                var deposit = databaseContainer.Deposits.Where(x => x.Code == depositCode)
                    .FirstOrDefault();
                // Distinct compares Order instances. Rows of the same order that were loaded
                // through this one tracking context resolve to the same instance, so each order is
                // listed once.
                var orders = new ObservableCollection<Order>(checkedModels.Select(x =>
                    x.Entity.ProductionOrderRow.Order).Distinct());
                List<Reservation> reservations = new List<Reservation>();
                foreach (var order in orders)
                {
                    var modelsOfOrder = new ObservableCollection<RequirementModel>(checkedModels.Where(x =>
                        x.Entity.ProductionOrderRow.Order.Id == order.Id));
                    var jobNumbers = new ObservableCollection<int>(modelsOfOrder
                        .Select(x => x.Entity.ProductionOrderRow.JobNumber).Distinct());
                    foreach (var jobNumber in jobNumbers)
                    {
                        var sameJobRequirements = new ObservableCollection<RequirementModel>(modelsOfOrder.Where(x =>
                            x.Entity.ProductionOrderRow.JobNumber == jobNumber));
                        // The document number is the order's number plus a two-digit job number.
                        // For example, order "A100" with job 7 gives "A100-07", while job 123
                        // gives "A100-123" because the 00 format only pads and never truncates.
                        var reservation = new Reservation()
                        {
                            DocumentNumber = order.DocumentNumber + "-" + $"{jobNumber:00}",
                            DocumentDate = DateTime.Now.Date
                        };
                        // Row numbers restart at 1 for each reservation, in the order the models
                        // come in checkedModels.
                        int rowNumber = 0;
                        foreach (RequirementModel requirementModel in sameJobRequirements)
                        {
                            rowNumber += 1;

                            // DepositId takes the requirement's own deposit when it is set and
                            // nonzero, then the fallback deposit, then 0. Null product dimensions
                            // and grammage become 0, and the invoice quantity and unit fill the
                            // alternative quantity fields.
                            var reservationRow = new ReservationRow()
                            {
                                Reservation = reservation,
                                RowNumber = rowNumber,
                                DepositId = requirementModel.Entity.DepositId.IsNullOrZero() ? deposit?.Id ?? 0 : requirementModel.Entity.DepositId!.Value,
                                RequirementId = requirementModel.Entity.Id,
                                ProductionOrderRowId = requirementModel.Entity.ProductionOrderRowId!.Value,
                                ProductId = requirementModel.Entity.Product.Id,
                                Description1 = requirementModel.Entity.Product.Description1,
                                Description2 = requirementModel.Entity.Product.Description2,
                                Description3 = requirementModel.Entity.Product.Description3,
                                Dimension1 = requirementModel.Entity.Product.Dimension1 ?? 0,
                                Dimension2 = requirementModel.Entity.Product.Dimension2 ?? 0,
                                Dimension3 = requirementModel.Entity.Product.Dimension3 ?? 0,
                                Grammage = requirementModel.Entity.Product.Grammage ?? 0,
                                MainQuantity = requirementModel.Entity.MainQuantity,
                                MainMeasureUnitId = requirementModel.Entity.MainMeasureUnitId.GetValueOrDefault(),
                                AlternativeQuantity = requirementModel.Entity.InvoiceQuantity,
                                AlternativeMeasureUnitId = requirementModel.Entity.InvoiceMeasureUnitId,
                                IsClosed = false,
                                Sequence = requirementModel.Entity.Sequence
                            };
                            // When there is no current session, the granting user falls back to id
                            // 1.
                            SetRequirementState(
                                requirementModel.Entity.Id,
                                AppSettings.GetValue<int>(
                                    "Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest"),
                                SessionHandler.CurrentSession?.UserId ?? 1);
                            var databaseSet = databaseContainer.Set<Requirement>();
                            // AddOrUpdate matches the requirement on its key and queues it to be
                            // written with the navigation properties assigned above.
                            databaseSet.AddOrUpdate(requirementModel.Entity);
                            reservation.ReservationRows.Add(reservationRow);
                        }

                        reservationList += reservation.DocumentNumber + @" - ";
                        var databaseSet1 = databaseContainer.Set<Reservation>();
                        databaseSet1.AddOrUpdate(reservation);
                        reservations.Add(reservation);
                    }
                }

                // A single SaveChanges writes all requirements, reservations and rows. This has to
                // happen before the loop below, because SyncDataLog.Write needs each reservation's
                // Id, which exists only after the save.
                databaseContainer.SaveChanges();
                foreach (Reservation reservation in reservations)
                {
                    foreach (ReservationRow reservationRow in reservation.ReservationRows)
                    {
                        // Order sheets and the sync log are written through App.DatabaseContext,
                        // not through the databaseContainer passed in.
                        ReservationRowModel.WriteOrderSheets(reservationRow, App.DatabaseContext);
                    }

                    SyncDataLog.Write(App.DatabaseContext, DrDataTransferClass.Reservation, reservation.Id);
                }

                return true;
            }
            catch (Exception ex)
            {
                // An exception thrown in the sheet or log loop also lands here, so the method can
                // return false after the reservations were already saved.
                Console.WriteLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Loads the checked requirements as models, sets each one's SupplierId, and saves it
        /// through its own Save. With onlyRecalculate, each model gets its current SupplierId back,
        /// so the setter and Save still run without changing the supplier. Any exception returns
        /// false without reporting anything.
        /// </summary>
        public static bool AssignSupplierAndRecalculate
        (List<int> checkedIds, int supplierId, ErpDatabaseContainer dbContext, bool onlyRecalculate = false)
        {
            try
            {
                // ToList runs before Select so the RequirementModel constructor is applied in
                // memory, because it cannot be translated into the database query.
                var models = dbContext.Requirements.Include(x => x.InvoiceMeasureUnit).Include(x => x.ProductionOrderRow)
                    .Where(x => checkedIds.Contains(x.Id)).ToList()
                    .Select(x => new RequirementModel(x)).ToList();

                if(!onlyRecalculate){
                    foreach (var model in models)
                    {
                        model.SupplierId = supplierId;
                        model.Save(dbContext);
                    }
                }
                else{
                    foreach (var model in models)
                    {
                        model.SupplierId = model.SupplierId;
                        model.Save(dbContext);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Each rejection is saved by SetRequirementState; the result is false only when one of
        /// them fails.
        /// </summary>
        public static bool RejectRequests(List<int> checkedIds, ErpDatabaseContainer dbContext)
        {
            try
            {
                // Only the ids of the loaded requirements are used, and each one goes to
                // SetRequirementState as RejectedRequest. Without a current session, reading
                // UserId throws, and the method returns false.
                var modelsToReject = dbContext.Requirements.Where(x => checkedIds.Contains(x.Id)).ToList();
                foreach (var model in modelsToReject)
                {
                    SetRequirementState
                    (
                        model.Id,
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest"),
                        SessionHandler.CurrentSession.UserId
                    );
                }

                dbContext.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Rejects each model, then queues its in-memory entity with AddOrUpdate and saves
        /// everything in one call. The granting user comes from the current session, with no
        /// fallback.
        /// </summary>
        public static bool RejectRequests(ObservableCollection<RequirementModel> checkedModels
            , ErpDatabaseContainer dbContext)
        {
            try
            {
                foreach (var model in checkedModels)
                {
                    SetRequirementState
                    (
                        model.Entity.Id,
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest"),
                        SessionHandler.CurrentSession.UserId
                    );
                    dbContext.Set<Requirement>().AddOrUpdate(model.Entity);
                }

                dbContext.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Passes straight through to RequirementHelper. grantingUserId defaults to null, which is
        /// what RestoreRequirement passes.
        /// </summary>
        public static void SetRequirementState(int requirementId, int statusId, int? grantingUserId = null)
        {
            RequirementHelper.SetRequirementState(requirementId,statusId, grantingUserId);
        }
        /// <summary>
        /// Reads the requirement through a fresh context and returns its IsDeleted flag.
        /// </summary>
        public static Boolean HasBeenDeleted(int requirementId)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var requirement = dbContext.Requirements.Where(x => x.Id == requirementId).FirstOrDefault();
                return requirement.IsDeleted;
            }
        }

        /// <summary>
        /// Uses a fresh context, so the check sees the database rather than any tracked copy.
        /// Returns true when the requirement is missing, deleted, held by another user, or in a
        /// status outside AvailableStatus. An InChargeUserId that is null or 0 counts as not held,
        /// so for example a value of 5 with current user 5 passes the check.
        /// </summary>
        public static Boolean IsUnavailable(int requirementId)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var requirement = dbContext.Requirements.Where(x => x.Id == requirementId).FirstOrDefault();
                if(requirement is null)
                    return true;
                if (requirement.IsDeleted)
                    return true;
                if (!requirement.InChargeUserId.IsNullOrZero())
                {
                    if (requirement.InChargeUserId.Value != SessionHandler.CurrentSession.UserId)
                        return true;
                }

                if (!AvailableStatus.Contains(requirement.StatusId))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Looks for a product whose sheet detail matches the given product's width, length,
        /// quality and certification, and also has the same ordered sequence of score values and
        /// score type ids. Returns the first match's Product, or null when nothing matches.
        /// </summary>
        public static Product GetSameStockCorrugatedSheet(ProductModel productModel)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var scores = productModel.ProductSheetDetailModel.Entity.ProductSheetDetailScoreTypes.Select(x => x.Value.ToString() ?? "");
                var scoreTypes =productModel.ProductSheetDetailModel.Entity.ProductSheetDetailScoreTypes.Select(x => x.ScoreTypeId.ToString() ?? "");
                // Scores are joined with "-", so values 10 and 20 give "10-20". Order matters,
                // because "20-10" will not match.
                string scoresCompare = String.Join("-", scores);
                string scoreTypesCompare = String.Join("-", scoreTypes);
                // The size, quality and certification filters run in the database. The string
                // comparisons below need string.Join, so they run in memory after ToList.
                var productSheetDetails = dbContext.ProductSheetDetails
                    .Include(nameof(ProductSheetDetail.Product))
                    .Include(nameof(ProductSheetDetail.ProductSheetDetailScoreTypes)).Where(x =>
                        !x.IsDeleted && x.SheetWidth == productModel.ProductSheetDetailModel.Entity.SheetWidth && x.SheetLength ==
                        productModel.ProductSheetDetailModel.Entity.SheetLength &&
                        x.QualityId == productModel.ProductSheetDetailModel.QualityId &&
                        x.Product.CertificationId == productModel.Entity.CertificationId).ToList();

                // Candidates drop deleted score entries before joining. DefaultIfEmpty yields a
                // single empty string, so a detail with no scores compares as "", the same as
                // joining an empty set.
                return productSheetDetails
                    .Where(x => string.Join("-", x.ProductSheetDetailScoreTypes
                                                    .Where(xx => !xx.IsDeleted)
                                                    .Select(xx => xx.Value.ToString() ?? "")
                                                .DefaultIfEmpty(string.Empty)) == scoresCompare)
                    .Where(x => string.Join("-", x.ProductSheetDetailScoreTypes
                                    .Where(xx => !xx.IsDeleted)
                                    .Select(xx => xx.ScoreTypeId.ToString() ?? "")
                                .DefaultIfEmpty(string.Empty)) == scoreTypesCompare)
                    .FirstOrDefault()?.Product;
            }
        }

        /// <summary>
        /// Follows FatherRequirementId upward until it reaches a requirement with no parent, and
        /// returns that requirement's ProductId. For example, if 12 has father 5 and 5 has no
        /// father, the result is 5's product.
        /// </summary>
        public static int _getOriginalRequirementProductId(int requirementId, ErpDatabaseContainer dbContext)
        {
            Requirement requirement = dbContext.Requirements.Find(requirementId);

            if (!requirement.FatherRequirementId.IsNullOrZero())
            {
                return _getOriginalRequirementProductId(requirement.FatherRequirementId.Value, dbContext);
            }
            return requirement.ProductId;
        }

        /// <summary>
        /// Handles three cases. A requirement without a parent goes back to RequestMade itself. A
        /// child with no live sibling sends its parent back to RequestMade. A child with a live
        /// sibling follows the rule below. In the child cases the child's own status is left
        /// untouched.
        /// </summary>
        public static void RestoreRequirement(int requirementId, ErpDatabaseContainer dbContext)
        {
            var requirement = dbContext.Requirements.Find(requirementId);
            if (!requirement.FatherRequirementId.IsNullOrZero())
            {
                var sibling = dbContext.Requirements.Where(x => !x.IsDeleted && x.Id != requirement.Id &&
                                                                x.FatherRequirementId == requirement.FatherRequirementId).FirstOrDefault();
                if (sibling is not null)
                {
                    // True only when this child is accepted and its sibling is not accepted. In
                    // that case only, the sibling is deleted and the parent goes back to
                    // RequestMade. In every other case with a live sibling, nothing changes.
                    bool requirementWasAccepted = requirement.StatusId ==
                        AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest") && sibling.StatusId !=
                                                  AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
                    if (requirementWasAccepted)
                    {
                        var siblingModel = new RequirementModel(sibling);
                        // Deletion goes through RequirementModel.Delete on the passed context.
                        // After that, the parent becomes the open request again.
                        siblingModel.Delete(dbContext);
                        SetRequirementState(requirement.FatherRequirementId.Value, AppSettings.GetValue<int>(
                            "Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"), null);
                    }
                    return;
                }
                SetRequirementState(requirement.FatherRequirementId.Value,
                    AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"), null);
                return;
            }

            SetRequirementState(requirementId, AppSettings.GetValue<int>(
                "Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"), null);
        }

        /// <summary>
        /// A requirement counts as managed when its status lies outside AvailableStatus, which is
        /// the opposite of the status test in IsUnavailable.
        /// </summary>
        public static bool IsManaged(Requirement requirement)
        {
            return !AvailableStatus.Contains(requirement.StatusId);
        }

        /// <summary>
        /// Returns null for a requirement without a parent. Otherwise it returns the first live
        /// requirement, other than this one, with the same parent. For children made by Split, that
        /// is the other half.
        /// </summary>
        public static Requirement GetSiblingRequirement(Requirement requirement, ErpDatabaseContainer dbContext)
        {
            if (requirement.FatherRequirementId.IsNullOrZero())
                return null;
            
            return dbContext.Requirements.Where(x => !x.IsDeleted && x.Id != requirement.Id &&
                                                     x.FatherRequirementId == requirement.FatherRequirementId).FirstOrDefault();
        }

        /// <summary>
        /// Splits a requirement into two children holding firstQuantity and the remainder. For
        /// example, 100 split with 30 gives children of 30 and 70. The original is marked
        /// RejectedRequest, and the ids come back in the order first, second. firstQuantity must
        /// stay within the original quantity, since a larger value gives the second child a
        /// negative quantity.
        /// </summary>
        public static List<int> Split(int requirementId, decimal firstQuantity, ErpDatabaseContainer dbContext)
        {
            // Read without tracking. Only MainQuantity is used from it.
            var originalRequirement = dbContext.Requirements.Where(x => x.Id == requirementId).AsNoTracking().First();
            var secondQuantity = originalRequirement.MainQuantity - firstQuantity;
            SetRequirementState(requirementId, AppSettings.GetValue<int>(
                "Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest"), SessionHandler.CurrentSession.UserId);
            var modelIds = new List<int>();
            foreach (var quantity in new List<decimal>()
                     {
                         firstQuantity,
                         secondQuantity
                     })
            {
                // Each child starts as a duplicate of the original and then gets the parent link
                // and its own quantity before saving.
                var copy = new RequirementModel(new RequirementModel().Duplicate(requirementId, dbContext));
                copy.Entity.FatherRequirementId = requirementId;
                copy.MainQuantity = quantity;
                copy.Save(dbContext);
                modelIds.Add(copy.Entity.Id);
            }
            
            return modelIds;
        }

        /// <summary>
        /// Has three outcomes. It returns null when the requirement is missing or has no live
        /// sibling, so no question is needed. It returns false after a message when either child is
        /// managed. Otherwise it returns the user's yes or no to merging the children.
        /// </summary>
        public static async Task<bool?> ConfirmChildDeletion(int requirementId, MetroWindow window)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var thisRequirement = dbContext.Requirements.Where(x => x.Id == requirementId).AsNoTracking()
                    .FirstOrDefault();
                var siblingRequirement = thisRequirement is null ? null : GetSiblingRequirement(thisRequirement, dbContext);
                if (siblingRequirement is null)
                    return null;
                
                if (IsManaged(thisRequirement) || IsManaged(siblingRequirement))
                {
                    await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Requirements.Delete.SiblingManaged.Message"), string.Empty);
                    return false;
                }
                
                return await DialogsManager.PromptYesNoDialog(window, string.Empty, App.Resources.GetByKey("Requirements.Delete.MergeChildren.Message"), MessageDialogStyle.AffirmativeAndNegative);
            }
        }

        /// <summary>
        /// Single-id convenience overload that wraps the id in a list for the list-based overload.
        /// </summary>
        public static (List<OrderModel> ConfirmedOrders, string Response) CreateProductionOrderRows(ErpDatabaseContainer dbContext, int requirementId, CreateProductionOrderTypeEnum createProductionOrderTypeEnum )
        {
            return CreateProductionOrderRows(dbContext, new List<int>() { requirementId }, createProductionOrderTypeEnum);
        }
    }
}
