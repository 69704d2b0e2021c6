/*
 * A view model for one line of a credit note request, checked with FluentValidation. Validation
 * requires a linked product, a resolvable "only invoice" product group, and a request that has no
 * granting user yet. The group comes from an application setting code that is looked up in
 * ProductGroups, and the same group id also filters the product picker, which is built lazily.
 * Each read of OnlyInvoiceProductGroupId or HasGrantingUser opens its own database context, so
 * every validation queries the database.
 */
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain;
using ERP.Core.ViewModels.Base;
using System;
using System.Linq;
using FluentValidation;
using System.Linq.Expressions;
using ERP.Core.Properties;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.BackInStockManager
{
    public class CreditNoteRequestItemValidator : AbstractValidator<CreditNoteRequestItem>
    {
        public CreditNoteRequestItemValidator()
        {
            // Zero and -1 are rejected along with null, so an item created with a null product id
            // (stored as 0) fails until a product is chosen.
            RuleFor(creditNoteRequestItem => creditNoteRequestItem.LinkedProductId).NotNull().NotEqual(0).NotEqual(-1).WithName(Resources.Entities_ProductTransactionRow_Properties_LinkedProduct_Label);
            // This rule reads the static property rather than the item. It fails when the setting
            // is empty (null) or when no non-deleted group has that code (0).
            RuleFor(creditNoteRequestItem => CreditNoteRequestItem.OnlyInvoiceProductGroupId).NotNull().NotEqual(0).NotEqual(-1).WithName("DepositInformations.OnlyInvoice");
            // Passes only while the stored request's GrantingUserId is null.
            RuleFor(creditNoteRequestItem => creditNoteRequestItem.HasGrantingUser).Equal(false).WithName(Resources.Entities_Requirements_Properties_GrantingUser_Label);
        }
    }

    public class CreditNoteRequestItem : BaseViewModel
    {
        #region Required
        public int Id { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName1 { get; set; }
        public string ReturnDocumentNumber { get; set; }
        public DateTime ReturnDocumentDate { get; set; }
        public string InvoiceMeasureUnitCode { get; set; }
        public decimal InvoiceQuantity { get; set; }
        public decimal InvoiceValuePerUnit { get; set; }
        public string Conai { get; set; }
        public DateTime ConaiPriceDate { get; set; }
        private int _linkedProductId;
        /// <summary>
        /// Raises change notification on every assignment, including writes made by the picker's
        /// setter callback.
        /// </summary>
        public int LinkedProductId { get { return _linkedProductId; } set { _linkedProductId = value; NotifyPropertyChanged(nameof(LinkedProductId)); } }
        #endregion
        #region Read only
        public static string OnlyInvoiceProductGroupCode { get { return AppSettings.GetValue("DepositInformations.OnlyInvoice"); } }
        public static int? OnlyInvoiceProductGroupId
        {
            get
            {
                string code = OnlyInvoiceProductGroupCode;
                // An empty or missing setting yields null, which the validator treats as a failure
                // and the picker treats as "no filter".
                if (string.IsNullOrEmpty(code)) return null;
                using (var databaseManager = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Selecting an int makes FirstOrDefault return 0, not null, when no group
                    // matches.
                    return databaseManager.ProductGroups.Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }

            }
        }
        public bool HasGrantingUser
        {
            get
            {
                using (var databaseManager = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First throws if no credit note request row has this Id.
                    return databaseManager.CreditNoteRequests.Where(x => x.Id == Id).Select(x => x.GrantingUserId).First().HasValue;
                }
            }
        }
        #endregion
        #region Child viewmodels
        private ProductGroupsProductCategoriesViewModel _linkedProductGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel LinkedProductGroupsProductCategoriesViewModel
        {
            get
            {
                // Built once per item, so the group filter is decided at first access.
                if (_linkedProductGroupsProductCategoriesViewModel == null)
                {
                    _linkedProductGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        null,
                        null,
                        null,
                        null,
                        value => LinkedProductId = value.GetValueOrDefault(),
                        () => LinkedProductId,
                        productGroupEnabled: false,
                        productCategoryEnabled: true,
                        productEnabled: true);
                    if (!OnlyInvoiceProductGroupId.IsNullOrZero())
                        _linkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductGroupId == OnlyInvoiceProductGroupId.Value);
                }
                return _linkedProductGroupsProductCategoriesViewModel;
            }
        }
        #endregion
        #region Validatable viewmodel
        public AbstractValidator<CreditNoteRequestItem> Validator { get; set; }
        #endregion
        #region Constructor
        public CreditNoteRequestItem(int id, string customerCode, string customerName1, string returnDocumentNumber, DateTime returnDocumentDate, string invoiceMeasureUnitCode, decimal invoiceQuantity, decimal invoiceValuePerUnit, string conai, DateTime conaiPriceDate, int? linkedProductId) : base(false)
        {
            Id = id;
            CustomerCode = customerCode;
            CustomerName1 = customerName1;
            ReturnDocumentNumber = returnDocumentNumber;
            ReturnDocumentDate = returnDocumentDate;
            InvoiceMeasureUnitCode = invoiceMeasureUnitCode;
            InvoiceQuantity = invoiceQuantity;
            InvoiceValuePerUnit = invoiceValuePerUnit;
            Conai = conai;
            ConaiPriceDate = conaiPriceDate;
            // A null id becomes 0, so a new item is invalid until a product is linked.
            LinkedProductId = linkedProductId.GetValueOrDefault();
        }
        #endregion
        public bool Validate()
        {
            // A default validator is created only when none has been assigned, so a custom one set
            // earlier is kept.
            if (Validator == null)
                Validator = new CreditNoteRequestItemValidator();
            FluentValidation.Results.ValidationResult results = Validator.Validate(this);
            // Only the overall outcome is returned, and the individual failure messages are
            // dropped.
            return results.IsValid;
        }
    }
}
