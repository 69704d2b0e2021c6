using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Notification;

namespace ERP.Core.ViewModels.PurchaseValidationRules
{
    /// <summary>
    /// One step of an applicant's validation sequence: the approver's rule, its spending limit and
    /// what the signed in user may do on it (validate or reject on the own step, pass the item on
    /// to a step above).
    /// </summary>
    public class ParsedPurchaseValidationRuleWrapper : BaseViewItem
    {
        public override int Id
        {
            get => ParsedPurchaseValidationRule.Id;
            set { }
        }

        public ParsedPurchaseValidationRule ParsedPurchaseValidationRule { get; }

        private decimal? _limit;
        public decimal? Limit
        {
            get => _limit;
            set
            {
                _limit = value;
                NotifyPropertyChanged(nameof(Limit));
            }
        }

        /// <summary>
        /// Whether this step belongs to the signed in user.
        /// </summary>
        public bool ItsaMeMario => ParsedPurchaseValidationRule.UserId == SessionHandler.CurrentSession?.UserId;

        public ParsedPurchaseValidationRuleWrapper(ParsedPurchaseValidationRule parsedPurchaseValidationRule)
        {
            ParsedPurchaseValidationRule = parsedPurchaseValidationRule;
        }

        public async Task LoadLimits()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Limit = await dbContext.PurchaseValidationRules.AsNoTracking()
                    .Where(x => x.Id == ParsedPurchaseValidationRule.Id)
                    .Select(x => (decimal?)x.Limit)
                    .FirstOrDefaultAsync();
            }
        }

        public bool CanValidate(decimal amount) => ItsaMeMario && Limit.HasValue && amount <= Limit.Value;

        public bool CanReject() => ItsaMeMario;

        /// <summary>
        /// A step above the signed in user's own step can be asked to validate.
        /// </summary>
        public bool CanNotify(int level) => !ItsaMeMario && ParsedPurchaseValidationRule.Level > level;

        /// <summary>
        /// Stores the signed in user's validation of the item and gives its id.
        /// </summary>
        public async Task<int> Validate(int? purchaseRequestId, int? requirementId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DateTime now = DateTime.Now;
                var purchaseValidation = new PurchaseValidation
                {
                    PurchaseRequestId = purchaseRequestId,
                    RequirementId = requirementId,
                    UserId = SessionHandler.CurrentSession.UserId,
                    ValidationDateTime = now,
                    CreatedAt = now,
                    UpdatedAt = now
                };
                dbContext.PurchaseValidations.Add(purchaseValidation);
                await dbContext.SaveChangesAsync();
                return purchaseValidation.Id;
            }
        }

        /// <summary>
        /// Nothing is stored for a rejection: the item stays without validation and the result
        /// handed back to the caller tells of the rejection.
        /// </summary>
        public Task Reject(int? purchaseRequestId, int? requirementId) => Task.CompletedTask;

        /// <summary>
        /// Asks this step's user to validate the item.
        /// </summary>
        public Task Notify(int? purchaseRequestId, int? requirementId)
        {
            if (ParsedPurchaseValidationRule.UserId is int recipientUserId)
            {
                bool isRequirement = requirementId.HasValue;
                int entityId = requirementId ?? purchaseRequestId ?? 0;
                string entityDescription = (isRequirement ? nameof(Requirement) : nameof(PurchaseRequest)) + " " + entityId;
                NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, recipientUserId, "Validazione", entityDescription,
                    isRequirement ? NotificationActionType.OpenRequirement : NotificationActionType.OpenPurchaseRequest, entityId, entityDescription);
            }
            return Task.CompletedTask;
        }
    }
}
