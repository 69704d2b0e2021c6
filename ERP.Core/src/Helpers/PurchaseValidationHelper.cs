/*
 * Decides whether purchase documents need a validation step and, when they do, opens a modal
 * validation window and returns its results. The ManageValidation overloads first look in the
 * database for any active rule and for existing validations of each requirement or purchase
 * request, answering those without UI. Only the remaining ids go to PromptValidation.
 * PromptValidation builds the view model and Child window on the dispatcher, then awaits a
 * semaphore that the window's Closed handler releases. _getValidationSequence, reached through an
 * async and a sync wrapper, walks the rule tree to list the approvers above an applicant.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.PurchaseValidationRules;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.PurchaseValidationRules;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using v = ERP.Domain.Utilities.MathExtensions.MathExtensions;

namespace ERP.Core.Helpers
{
    public class PurchaseValidationHelper
    {
        /// <summary>
        /// Null until HasPurchaseValidationRules is first read; after that it holds the cached
        /// answer, which later reads reuse without a query.
        /// </summary>
        private static bool? _hasPurchaseValidationRules;
        /// <summary>
        /// Returns one result per id in entityIds, or a single result with EntityId 0 when no
        /// active rule exists. It removes already-validated ids from the caller's own list, so the
        /// caller sees entityIds shrink after the call.
        /// </summary>
        public static async Task<List<ValidationResultItem>> ManageValidation<Type>(Window currentWindow, List<int> entityIds) where Type : BaseEntity
        {
            var results = new List<ValidationResultItem> { };
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // With no active rule at all, one ACTION_TYPE_4 item stands for the whole batch,
                // and no per-entity items are produced.
                if (!dbContext.PurchaseValidationRules.Where(x => !x.IsDeleted).Any())
                {
                    results.Add(new ValidationResultItem { EntityId = 0, ValidationActionType = ValidationActionType.ACTION_TYPE_4, RequiredActionType = RequiredActionType.RequiredActionType_2 });
                    return results;
                }
                // The type is matched by simple name only. A Type that is neither Requirement nor
                // PurchaseRequest skips both pre-checks, so all its ids go to the prompt.
                if (typeof(Type).Name == nameof(Requirement))
                {
                    // The loop runs over a copy because the body removes from entityIds. Removing
                    // from the list being enumerated would throw an InvalidOperationException.
                    foreach (var entityId in entityIds.ToList())
                    {
                        if (dbContext.PurchaseValidations.Where(x => x.RequirementId == entityId && !x.IsDeleted).Any())
                        {
                            results.Add(new ValidationResultItem { EntityId = entityId, ValidationActionType = ValidationActionType.ACTION_TYPE_1, RequiredActionType = RequiredActionType.RequiredActionType_2 });
                            entityIds.Remove(entityId);
                        }
                    }
                }
                if (typeof(Type).Name == nameof(PurchaseRequest))
                {
                    foreach (var entityId in entityIds.ToList())
                    {
                        if (dbContext.PurchaseValidations.Where(x => x.PurchaseRequestId == entityId && !x.IsDeleted).Any())
                        {
                            results.Add(new ValidationResultItem { EntityId = entityId, ValidationActionType = ValidationActionType.ACTION_TYPE_1, RequiredActionType = RequiredActionType.RequiredActionType_2 });
                            entityIds.Remove(entityId);
                        }
                    }
                }
            }
            // When every id already had a validation, the results are returned without opening any
            // window.
            if (!entityIds.Any())
            {
                return results;
            }
            var result = await PromptValidation<Type>(currentWindow, entityIds);
            if (result.Any())
            {
                results.AddRange(result);
            }
            return results;
        }

        /// <summary>
        /// Opens one window covering all entityIds and returns after the user closes it. If the
        /// sequence view model reports fewer results than ids, each missing id is filled from that
        /// item's own sequence view model, so the list ends with one entry per id.
        /// </summary>
        public static async Task<List<ValidationResultItem>> PromptValidation<Type>(Window currentWindow, List<int> entityIds) where Type : BaseEntity
        {
            // The semaphore starts at zero with a maximum of one. The WaitAsync below cannot
            // finish until the Closed handler calls Release exactly once.
            var signal = new SemaphoreSlim(0, 1);
            var validationResultItems = new List<ValidationResultItem>();
            await Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                var multiplePurchaseValidationSequenceViewModel = new MultiplePurchaseValidationSequenceViewModel<Type>(entityIds);
                var multiplePurchaseValidationSequence = new MultiplePurchaseValidationSequence() { DataContext = multiplePurchaseValidationSequenceViewModel };
                var window = new Child(multiplePurchaseValidationSequence);
                window.Closed += (object o, EventArgs e) =>
                {
                    // Results are read from the window's DataContext before it is disposed two
                    // statements later. Reading them after the dispose would touch a disposed view
                    // model.
                    validationResultItems = (((FrameworkElement)window).DataContext as MultiplePurchaseValidationSequenceViewModel<Type>).ValidationResultItems;
                    // Example: three ids with two results from the view model. The loop adds the
                    // item result for the one id that has no entry yet.
                    if (validationResultItems.Count != entityIds.Count)
                    {
                        foreach (var entityId in entityIds)
                        {
                            if (!validationResultItems.Any(x => x.EntityId == entityId))
                            {
                                validationResultItems.Add((((FrameworkElement)window).DataContext as MultiplePurchaseValidationSequenceViewModel<Type>).PurchaseItems.Where(x => x.EntityId == entityId).First().PurchaseValidationSequenceViewModel.ValidationResultItem);
                            }
                        }
                    }
                    ((IDisposable)((FrameworkElement)window).DataContext).Dispose();
                    signal.Release();
                };
                WindowsManager.OpenWindowDialog(window, currentWindow, "Validazione");
            });
            // Suspends here until the window closes. The list returned is the one the Closed
            // handler assigned, not the empty list created above.
            await signal.WaitAsync();
            return validationResultItems;
        }

        /// <summary>
        /// Single-entity form of the list overload. It returns the ACTION_TYPE_4 item when no
        /// active rule exists, the ACTION_TYPE_1 item when a validation already exists for the
        /// requirement or purchase request, and otherwise the result of the prompt.
        /// </summary>
        public static async Task<ValidationResultItem> ManageValidation<Type>(Window currentWindow, int entityId) where Type : BaseEntity
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (!dbContext.PurchaseValidationRules.Where(x => !x.IsDeleted).Any())
                {
                    return new ValidationResultItem { EntityId = 0, ValidationActionType = ValidationActionType.ACTION_TYPE_4, RequiredActionType = RequiredActionType.RequiredActionType_2 };
                }
                // Each id is set only when Type's simple name matches that entity and is null
                // otherwise, so at most one of the two lookups below can find a validation.
                int? requirementId = typeof(Type).Name == nameof(Requirement) ? entityId : null;
                int? purchaseRequestId = typeof(Type).Name == nameof(PurchaseRequest) ? entityId : null;
                if (!v.IsNullOrZero(requirementId))
                {
                    if (dbContext.PurchaseValidations.Where(x => x.RequirementId == requirementId.Value && !x.IsDeleted).Any())
                    {
                        return new ValidationResultItem { EntityId = entityId, ValidationActionType = ValidationActionType.ACTION_TYPE_1, RequiredActionType = RequiredActionType.RequiredActionType_2 };
                    }
                }
                if (!v.IsNullOrZero(purchaseRequestId))
                {
                    if (dbContext.PurchaseValidations.Where(x => x.PurchaseRequestId == purchaseRequestId.Value && !x.IsDeleted).Any())
                    {
                        return new ValidationResultItem { EntityId = entityId, ValidationActionType = ValidationActionType.ACTION_TYPE_1, RequiredActionType = RequiredActionType.RequiredActionType_2 };
                    }
                }
            }
            return await PromptValidation<Type>(currentWindow, entityId);
        }

        /// <summary>
        /// Same semaphore pattern as the list overload, but with a single
        /// PurchaseValidationSequenceViewModel. The result is null only if the view model leaves
        /// ValidationResultItem null.
        /// </summary>
        public static async Task<ValidationResultItem> PromptValidation<Type>(Window currentWindow, int entityId) where Type : BaseEntity
        {
            var signal = new SemaphoreSlim(0, 1);
            ValidationResultItem validationResultItem = null;
            await Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                var purchaseValidationSequenceViewModel = new PurchaseValidationSequenceViewModel<Type>(entityId);
                var purchaseValidationSequence = new PurchaseValidationSequence() { DataContext = purchaseValidationSequenceViewModel };
                var window = new Child(purchaseValidationSequence);
                window.Closed += (object o, EventArgs e) =>
                {
                    validationResultItem = (((FrameworkElement)window).DataContext as PurchaseValidationSequenceViewModel<Type>).ValidationResultItem;
                    ((IDisposable)((FrameworkElement)window).DataContext).Dispose();
                    signal.Release();
                };
                WindowsManager.OpenWindowDialog(window, currentWindow, "Validazione");
            });
            await signal.WaitAsync();
            return validationResultItem;
        }

        /// <summary>
        /// The approvers above an applicant: from the applicant's own rule (by user, else by role)
        /// up through its fathers to the root, the rules that name a user, level 1 being the
        /// nearest. A branch whose product category, product group or cost center filter does not
        /// match the item is not followed; an empty list when no branch holds the applicant.
        /// </summary>
        /// <summary>
        /// The user's purchase limits with the documents and amounts already counted against each
        /// (stored procedure GetUserCurrentSituation).
        /// </summary>
        public static async Task<List<GetUserCurrentSituation_Result>> GetCurrentSituation(int? userId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A null userId is sent as DBNull.Value because an SqlParameter whose Value is
                // null is not sent as an SQL NULL.
                return await dbContext.Database.SqlQuery<GetUserCurrentSituation_Result>("EXEC dbo.GetUserCurrentSituation @UserId",
                    new System.Data.SqlClient.SqlParameter("@UserId", (object)userId ?? DBNull.Value)).ToListAsync();
            }
        }

        /// <summary>
        /// Loads every non-deleted rule without change tracking and walks them in memory. The token
        /// cancels only the query, not the walk.
        /// </summary>
        public static async Task<List<ParsedPurchaseValidationRule>> GetValidationSequence(int applicantUserId, int? productCategoryId, int? productGroupId, int? costCenterId, CancellationToken cancellationToken)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                List<PurchaseValidationRule> rules = await dbContext.PurchaseValidationRules.AsNoTracking().Where(x => !x.IsDeleted).ToListAsync(cancellationToken);
                return _getValidationSequence(rules, applicantUserId, productCategoryId, productGroupId, costCenterId);
            }
        }

        /// <summary>
        /// A null applicant returns an empty list without opening a database context.
        /// </summary>
        public static List<ParsedPurchaseValidationRule> GetValidationSequenceSync(int? applicantUserId, int? productCategoryId, int? productGroupId, int? costCenterId = null)
        {
            if (!applicantUserId.HasValue) return new List<ParsedPurchaseValidationRule>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                List<PurchaseValidationRule> rules = dbContext.PurchaseValidationRules.AsNoTracking().Where(x => !x.IsDeleted).ToList();
                return _getValidationSequence(rules, applicantUserId.Value, productCategoryId, productGroupId, costCenterId);
            }
        }

        /// <summary>
        /// Tries each of the applicant's own rules in turn and returns the sequence from the first
        /// walk whose rules all pass the filters. Example: the applicant's rule A has father B
        /// (user 7), whose father C has no user, whose father D has user 9. That gives B at level 1
        /// and D at level 2. If D required category 3 and the item has 4, A fails and the next
        /// applicant rule is tried.
        /// </summary>
        private static List<ParsedPurchaseValidationRule> _getValidationSequence(List<PurchaseValidationRule> rules, int applicantUserId, int? productCategoryId, int? productGroupId, int? costCenterId)
        {
            Dictionary<int, PurchaseValidationRule> rulesById = rules.ToDictionary(x => x.Id);
            // An unknown user leaves the role id at 0, which excludes every role-based rule below.
            int applicantRoleId = SessionHandler.GetUser(applicantUserId)?.RoleId ?? 0;
            // Rules that name the applicant come before role rules that name no user, so a
            // user-specific rule wins whenever its walk matches.
            IEnumerable<PurchaseValidationRule> applicantRules = rules.Where(x => x.UserId == applicantUserId)
                .Concat(rules.Where(x => x.UserId == null && applicantRoleId != 0 && x.RoleId == applicantRoleId));

            foreach (PurchaseValidationRule applicantRule in applicantRules)
            {
                var sequence = new List<ParsedPurchaseValidationRule>();
                var visited = new HashSet<int> { applicantRule.Id };
                bool matches = true;
                PurchaseValidationRule rule = applicantRule;
                while (matches)
                {
                    // A rule with a category or group filter fails when the item's value differs,
                    // including when the item's value is null.
                    if (rule.ProductCategoryId.HasValue && rule.ProductCategoryId != productCategoryId) matches = false;
                    if (rule.ProductGroupId.HasValue && rule.ProductGroupId != productGroupId) matches = false;
                    // The cost center filter applies only when both the rule and the item have
                    // one, so a null costCenterId passes any rule.
                    if (rule.CostCenterId.HasValue && costCenterId.HasValue && rule.CostCenterId != costCenterId) matches = false;
                    // The applicant's own rule and rules without a user are walked and filtered
                    // but not listed, so levels count only the rules that name a user.
                    if (rule != applicantRule && rule.UserId.HasValue)
                        sequence.Add(new ParsedPurchaseValidationRule { Id = rule.Id, UserId = rule.UserId, Level = sequence.Count + 1 });
                    // The rule tree does not forbid cycles: a father already seen ends the walk.
                    if (!rule.FatherPurchaseValidationRuleId.HasValue || !visited.Add(rule.FatherPurchaseValidationRuleId.Value)
                        || !rulesById.TryGetValue(rule.FatherPurchaseValidationRuleId.Value, out rule)) break;
                }
                // A walk that ends at the root, at a cycle, or at a father id missing from the
                // loaded non-deleted rules still counts as a match and returns what it collected.
                if (matches) return sequence;
            }
            return new List<ParsedPurchaseValidationRule>();
        }

        /// <summary>
        /// Answers from the database on first read and from the cached field afterwards.
        /// </summary>
        public static bool HasPurchaseValidationRules
        {
            get
            {
                if (!_hasPurchaseValidationRules.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _hasPurchaseValidationRules = dbContext.PurchaseValidationRules.Any(x => !x.IsDeleted);
                    }
                }
                return _hasPurchaseValidationRules.Value;
            }
        }
    }
}
