/*
 * Builds the data for a supplier add/edit screen on top of BaseAddViewModel, which supplies the
 * Model, DbContext, Window and source list used throughout. The constructor resets the entity's
 * city. When CustomizedCode.IsMaghreb returns true, it also walks the active additional-field
 * definitions of the supplier table. Bound properties load lookup lists as Id-to-text
 * dictionaries, each through a short-lived model, and create search lists and editable sub-lists
 * over the entity's child collections; the sub-lists all share the screen's DbContext. SaveAsync
 * hands that same context to Model.Save, refreshes the originating list and posts a result message
 * through the window's dispatcher, and Dispose releases the owned view-models.
 */
#pragma warning disable 1591

namespace ERP.Core.ViewModels
{
	using ERP.Core.Interfaces.ViewModels.Lists;
	using System;
	using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ERP.Core.Components;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.AdditionalFields;
    using ERP.Domain.Components;

    /// <summary>
    /// Add/edit screen for a supplier: every combo list and sub-list is built lazily on first
    /// access and cached until Dispose, so a value changed in the database after the first read is
    /// not shown until a new instance is made.
    /// </summary>
    public class SupplierAddViewModel : BaseAddViewModel<SupplierModel, ERP.Database.Supplier>
    {
        /// <summary>
        /// These backing fields start as null, and each getter takes null to mean "not built yet";
        /// a non-null value is returned as is, with no check that it still matches the entity or
        /// the database.
        /// </summary>
        private ERP.Core.ViewModels.GeographicsSearchListViewModel geographicsSearchListViewModel;
        private ERP.Core.ViewModels.Deadlines.DeadlinesDynaSearchListViewModel deadlinesDynaSearchListViewModel;
        /// <summary>
        /// Each dictionary keys the row Id, which is what the bound field stores, against the text
        /// the user sees. Every query behind them excludes rows with IsDeleted set, so an existing
        /// supplier that still points at a deleted row holds an Id with no entry in its list.
        /// </summary>
        private Dictionary<int, string> certificationsComboItems;
        private Dictionary<int, string> declarationsComboItems;
        private Dictionary<int, string> depositsComboItems;
        private Dictionary<int, string> defaultInboundDepositsComboItems;
        private Dictionary<int, string> vatComboItems;
        private Dictionary<int, string> transactionTypeComboItems;
        private Dictionary<int, string> bankComboItems;
        private Dictionary<int, string> paymentMethodComboItems;
        private Dictionary<int, string> carriageTypeComboItems;
        private Dictionary<int, string> palletServiceComboItems;
        private Dictionary<int, string> salesAgentComboItems;
        private Dictionary<int, string> suppliersStatisticalGroupComboItems;
        private Dictionary<int, string> currencyComboItems;
        private Dictionary<int, string> languageComboItems;
        private Dictionary<int, string> transportTypesComboItems;
        private Dictionary<int, string> deliveryDateTypesComboItems;
        private Dictionary<int, string> originIvasComboItems;
        private Dictionary<int, string> supplierTypesComboItems;
        private Dictionary<int, string> rateComboItems;
        private Dictionary<int, string> documentTypeComboItems;
        /// <summary>
        /// The sub-list fields each wrap one navigation collection of Model.Entity; whichever
        /// collection object the entity holds at first read is the one the sub-list keeps working
        /// on.
        /// </summary>
        private ERP.Core.ViewModels.AddressBooks.AddressBooksInnerEditableListViewModel addressBooksInnerEditableListViewModel;
        private ERP.Core.ViewModels.ProductCategoryDiscounts.ProductCategoryDiscountsInnerEditableListViewModel productCategoryDiscountsInnerEditableListViewModel;
        private SuppliersPlantsInnerEditableListViewModel suppliersPlantsInnerEditableListViewModel;
        private ERP.Core.ViewModels.SupplierExtraCosts.SupplierExtraCostsInnerEditableListViewModel supplierExtraCostsInnerEditableListViewModel;
        /// <summary>
        /// Created on first read from the CityId set in the constructor; the setter lets a caller
        /// replace it, and Dispose disposes whatever instance is held at that time.
        /// </summary>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (this.geographicsSearchListViewModel == null)
                {
                    // The id and the window are passed only at creation, so changing
                    // Model.Entity.CityId afterwards does not reach an instance already held; a
                    // new one is built only when the field is null again, for example after the
                    // setter is given null.
                    this.geographicsSearchListViewModel = new ERP.Core.ViewModels.GeographicsSearchListViewModel(this.Model.Entity.CityId, this.Window);
                }
            
                return this.geographicsSearchListViewModel;
            }
            set
            {
                // The replaced instance is not disposed here, so a caller that swaps in a new one
                // stays responsible for the old one.
                this.geographicsSearchListViewModel = value;
            }
        }
        /// <summary>
        /// Built from the entity's DeadlineId on first read; there is no setter, so it lives until
        /// Dispose.
        /// </summary>
        public ERP.Core.ViewModels.Deadlines.DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (this.deadlinesDynaSearchListViewModel == null)
                {
                    // DeadlineId is read only at creation; a later change to the entity's deadline
                    // is not passed to an instance already held.
                    this.deadlinesDynaSearchListViewModel = new ERP.Core.ViewModels.Deadlines.DeadlinesDynaSearchListViewModel(this.Model.Entity.DeadlineId, this.Window);
                }
            
                return this.deadlinesDynaSearchListViewModel;
            }
        }
        public Dictionary<int, string> CertificationsComboItems
        {
            get
            {
                if (this.certificationsComboItems == null)
                {
                    // The model lives only for this one load: ToDictionary turns the projected
                    // query result into a dictionary inside the using block, so nothing is read
                    // from the model after it is disposed.
                    using (var certificationModel = new CertificationModel())
                    {
                        var entities = certificationModel.GetEntities(x => !x.IsDeleted);
                        // ToDictionary throws if two rows share an Id; Id is the key bound to the
                        // saved field and "Code - Description" is only the display text, e.g. code
                        // "C1" and description "ISO" show as "C1 - ISO".
                        this.certificationsComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                // Later reads return this same dictionary object, so anything a caller adds to it
                // or removes from it is seen by every binding to this property until Dispose.
                return this.certificationsComboItems;
            }
        }
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (this.declarationsComboItems == null)
                {
                    using (var declarationModel = new DeclarationModel())
                    {
                        var entities = declarationModel.GetEntities(x => !x.IsDeleted);
                        // Same Id to "Code - Description" projection as the certifications list; a
                        // null Description still yields text, because string concatenation treats
                        // null as empty, e.g. code "D1" with no description shows as "D1 - ".
                        this.declarationsComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.declarationsComboItems;
            }
        }
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (this.depositsComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        var entities = depositModel.GetEntities(x => !x.IsDeleted);
                        // Deposits come from the same table and filter as
                        // DefaultInboundDepositsComboItems, but each cache is filled by its own
                        // query at its own first read, so the two can differ if deposits change
                        // between those reads.
                        this.depositsComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.depositsComboItems;
            }
        }
        /// <summary>
        /// This loads the same non-deleted deposits as DepositsComboItems but keeps its own cached
        /// copy, so both combos can bind independently.
        /// </summary>
        public Dictionary<int, string> DefaultInboundDepositsComboItems
        {
            get
            {
                if (this.defaultInboundDepositsComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        // A separate DepositModel and GetEntities call are used rather than
                        // copying depositsComboItems, so reading this property does not depend on
                        // whether DepositsComboItems was read first.
                        var entities = depositModel.GetEntities(x => !x.IsDeleted);
                        this.defaultInboundDepositsComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.defaultInboundDepositsComboItems;
            }
        }
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (this.vatComboItems == null)
                {
                    using (var vatModel = new VatModel())
                    {
                        var entities = vatModel.GetEntities(x => !x.IsDeleted);
                        // A null Code gives text such as " - Standard" for a description
                        // "Standard", since null concatenates as an empty string.
                        this.vatComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.vatComboItems;
            }
        }
        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                if (this.transactionTypeComboItems == null)
                {
                    // The setting ids are read inside the getter rather than in the constructor,
                    // so the settings are consulted only when this list is first built.
                    using (var transactionTypeModel = new TransactionTypeModel())
                    {                        
                        // Both ids are read from settings, so the list only holds outbound
                        // transaction types for the customer account type; if a key is missing or
                        // points to another item, the list can come back empty.
                        var accountType_visitorOrCustomer = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                        var treatment_outbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                        // The filter is built from two local ids, so changing the settings later
                        // has no effect on a list already cached here.
                        var entities = transactionTypeModel.GetEntities(x => (x.TreatmentId == treatment_outbound) && x.AccountTypeId == accountType_visitorOrCustomer && !x.IsDeleted);
                        // Example: with both settings pointing at existing items, a transaction
                        // type whose TreatmentId equals the outbound id but whose AccountTypeId
                        // differs from the customer id is left out. A type with IsDeleted set is
                        // also left out, even if it matches both ids.
                        this.transactionTypeComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.transactionTypeComboItems;
            }
        }
        public Dictionary<int, string> BankComboItems
        {
            get
            {
                if (this.bankComboItems == null)
                {
                    using (var bankModel = new BankModel())
                    {
                        // Every non-deleted bank is loaded, with no filter on the supplier being
                        // edited; the key is still the bank Id, so two banks with the same Abi and
                        // Cab appear as two entries with identical text.
                        var entities = bankModel.GetEntities(x => !x.IsDeleted);
                        // Banks are shown by their Abi and Cab pair rather than by code and
                        // description.
                        this.bankComboItems = entities.Select(x => new { x.Id, Code = x.Abi + " - " + x.Cab }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.bankComboItems;
            }
        }
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (this.paymentMethodComboItems == null)
                {
                    using (var paymentMethodModel = new PaymentMethodModel())
                    {
                        var entities = paymentMethodModel.GetEntities(x => !x.IsDeleted);
                        // Payment methods follow the generic Id to "Code - Description" shape; no
                        // sorting is applied before the dictionary is built.
                        this.paymentMethodComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.paymentMethodComboItems;
            }
        }
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (this.carriageTypeComboItems == null)
                {
                    using (var carriageTypeModel = new CarriageTypeModel())
                    {
                        var entities = carriageTypeModel.GetEntities(x => !x.IsDeleted);
                        this.carriageTypeComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return this.carriageTypeComboItems;
            }
        }
		/// <summary>
		/// Filled from the shared ComboBoxItem table rather than from a model of its own, as are
		/// the language, delivery-date-type, origin-IVA, supplier-type and document-type lists
		/// below; only the group name in the filter tells them apart.
		/// </summary>
		public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                if (this.palletServiceComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Generic combo items are chosen by the Description of their parent
                        // ComboBox, so renaming "PalletServices" in the data empties this list;
                        // ComboBox is included so that filter and navigation can be resolved.
                        var entities = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PalletServices", new List<string> { "ComboBox" });
                        // The display text comes from the resource key, so it follows the
                        // application language; duplicate Ids would still throw in ToDictionary.
                        this.palletServiceComboItems = entities.Select(x => new { x.Id, Code = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                
                // Only the Id and the translated text are cached; the NameResourceKey used to
                // produce the text is not kept in this dictionary.
                return this.palletServiceComboItems;
            }
        }
        public Dictionary<int, string> SalesAgentComboItems
        {
            get
            {
                if (this.salesAgentComboItems == null)
                {
                    using (var salesAgentModel = new SalesAgentModel())
                    {
                        var entities = salesAgentModel.GetEntities(x => !x.IsDeleted);
                        // Sales agents use the generic Code and Description text; the key stays
                        // the row Id even when two agents share a code.
                        this.salesAgentComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.salesAgentComboItems;
            }
        }
        public Dictionary<int, string> SuppliersStatisticalGroupComboItems
        {
            get
            {
                if (this.suppliersStatisticalGroupComboItems == null)
                {
                    using (var suppliersStatisticalGroupModel = new SuppliersStatisticalGroupModel())
                    {
                        var entities = suppliersStatisticalGroupModel.GetEntities(x => !x.IsDeleted);
                        this.suppliersStatisticalGroupComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.suppliersStatisticalGroupComboItems;
            }
        }
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (this.currencyComboItems == null)
                {
                    using (var currencyModel = new CurrencyModel())
                    {
                        var entities = currencyModel.GetEntities(x => !x.IsDeleted);
                        // Currencies also show "Code - Description", e.g. code "EUR" with
                        // description "Euro" appears as "EUR - Euro".
                        this.currencyComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
            
                return this.currencyComboItems;
            }
        }
        public Dictionary<int, string> LanguageComboItems
        {
            get
            {
                if (this.languageComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Languages are picked by the "DocumentLanguages" group; the "ComboBox"
                        // include is requested for the same reason as in the pallet-service list.
                        var entities = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DocumentLanguages", new List<string> { "ComboBox" });
                        // Unlike the other generic combo items, languages show their stored Name
                        // instead of a translated resource.
                        this.languageComboItems = entities.Select(x => new { x.Id, Code = x.Name }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                
                return this.languageComboItems;
            }
        }
        public Dictionary<int, string> TransportTypesComboItems
        {
            get
            {
                if (this.transportTypesComboItems == null)
                {
                    using (var transportTypeModel = new TransportTypeModel())
                    {
                        var entities = transportTypeModel.GetEntities(x => !x.IsDeleted);
                        // Transport types come from their own model, not from the generic
                        // ComboBoxItem table, so they are filtered only by IsDeleted.
                        this.transportTypesComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return this.transportTypesComboItems;
            }
        }		        
        public Dictionary<int, string> DeliveryDateTypesComboItems
        {
            get
            {
                if (this.deliveryDateTypesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        var entities = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "SupplierDeliveryDateTypes", new List<string> { "ComboBox" });
                        // The translated text is fixed at the first read: switching the
                        // application language later does not rebuild this cached list, so the
                        // combo keeps the earlier language for the life of this instance.
                        this.deliveryDateTypesComboItems = entities.Select(x => new { x.Id, Code = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                
                return this.deliveryDateTypesComboItems;
            }
        }
        
		public Dictionary<int, string> OriginIvasComboItems
        {
            get
            {
                if (this.originIvasComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        var entities = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "SupplierOriginIVA", new List<string> { "ComboBox" });
                        // Origin-IVA entries follow the same group-name and resource-key pattern;
                        // if two items share a NameResourceKey, the combo shows two entries with
                        // the same text under different Ids.
                        this.originIvasComboItems = entities.Select(x => new { x.Id, Code = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                
                return this.originIvasComboItems;
            }
        }
        
		public Dictionary<int, string> SupplierTypesComboItems
        {
            get
            {
                if (this.supplierTypesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        var entities = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "SupplierType", new List<string> { "ComboBox" });
                        // Supplier types use the singular group name "SupplierType", unlike
                        // "PalletServices" or "DocumentTypes"; the filter compares this name with
                        // the stored Description, so it must match the data for the list to be
                        // filled.
                        this.supplierTypesComboItems = entities.Select(x => new { x.Id, Code = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                
                return this.supplierTypesComboItems;
            }
        }		
		public Dictionary<int, string> RateComboItems
        {
            get
            {
                if (this.rateComboItems == null)
                {
                    using (var rateModel = new RateModel())
                    {
                        var entities = rateModel.GetEntities(x => !x.IsDeleted);
                        // Rates use the generic projection. As with every list here, an empty
                        // table yields an empty dictionary rather than null, so later reads return
                        // that same empty instance without querying again.
                        this.rateComboItems = entities.Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return this.rateComboItems;
            }
        }
        public Dictionary<int, string> DocumentTypeComboItems
        {
            get
            {
                if (this.documentTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        var entities = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DocumentTypes", new List<string> { "ComboBox" });
                        // Document types are read from the "DocumentTypes" group and translated
                        // through their resource keys at first read.
                        this.documentTypeComboItems = entities.Select(x => new { x.Id, Code = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                
                return this.documentTypeComboItems;
            }
        }
        public ERP.Core.ViewModels.AddressBooks.AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
        {
            get
            {
                if (this.addressBooksInnerEditableListViewModel == null)
                {
                    // The sub-lists work on the entity's own collections and share this screen's
                    // DbContext, so their edits are saved by the same context that Model.Save
                    // uses; "Supplier" tells the address list which owner type it serves.
                    this.addressBooksInnerEditableListViewModel = new ERP.Core.ViewModels.AddressBooks.AddressBooksInnerEditableListViewModel(this.Model.Entity.AddressBooks, this.DbContext, "Supplier");
                }
            
                return this.addressBooksInnerEditableListViewModel;
            }
        }
        public ERP.Core.ViewModels.ProductCategoryDiscounts.ProductCategoryDiscountsInnerEditableListViewModel ProductCategoryDiscountsInnerEditableListViewModel
        {
            get
            {
                if (this.productCategoryDiscountsInnerEditableListViewModel == null)
                {
                    // Product-category discounts receive only the collection and the DbContext;
                    // unlike the address-book list, no owner-type name is passed.
                    this.productCategoryDiscountsInnerEditableListViewModel = new ERP.Core.ViewModels.ProductCategoryDiscounts.ProductCategoryDiscountsInnerEditableListViewModel(this.Model.Entity.ProductCategoryDiscounts, this.DbContext);
                }
            
                return this.productCategoryDiscountsInnerEditableListViewModel;
            }
        }
        public SuppliersPlantsInnerEditableListViewModel SuppliersPlantsInnerEditableListViewModel
        {
            get
            {
                if (this.suppliersPlantsInnerEditableListViewModel == null)
                {
                    // The plants list is built over the SupplierPlants collection object the
                    // entity holds at first read, on the same DbContext as the other sub-lists.
                    this.suppliersPlantsInnerEditableListViewModel = new SuppliersPlantsInnerEditableListViewModel(this.Model.Entity.SupplierPlants, this.DbContext);
                }
            
                return this.suppliersPlantsInnerEditableListViewModel;
            }
        }
        public ERP.Core.ViewModels.SupplierExtraCosts.SupplierExtraCostsInnerEditableListViewModel SupplierExtraCostsInnerEditableListViewModel
        {
            get
            {
                if (this.supplierExtraCostsInnerEditableListViewModel == null)
                {
                    // Extra costs follow the same pattern, bound to SupplierExtraCosts and the
                    // screen's DbContext.
                    this.supplierExtraCostsInnerEditableListViewModel = new ERP.Core.ViewModels.SupplierExtraCosts.SupplierExtraCostsInnerEditableListViewModel(this.Model.Entity.SupplierExtraCosts, this.DbContext);
                }

                return this.supplierExtraCostsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Model, DbContext, Window and SourceEditableListViewModel are used in this class without
        /// being declared here and are already usable in the body after this base call; the
        /// editable list passed in may be null, which SaveAsync allows for.
        /// </summary>
        public SupplierAddViewModel(IEditableListViewModel<SupplierModel, ERP.Database.Supplier> editableListViewModel, SupplierModel entityModel) : base(editableListViewModel, entityModel)
        {
            // The city is cleared and CityId set to -1 before anything reads it, so the
            // geographics search list, created lazily from Model.Entity.CityId, starts with -1
            // rather than any city carried by the incoming model.
            Model.Entity.City = null;
            Model.Entity.CityId = -1;

            //Create the additional fields that don't exist yet
            if (CustomizedCode.IsMaghreb())
            {
                // The bound is recounted from the database on every pass, so definitions added or
                // soft-deleted meanwhile change how many indexes are visited; each index i from 0
                // up to that count is passed to GetOrCreateAdditionalField, which creates the
                // field for this model when it does not exist yet.
                for (int i = 0; i < this.DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == this.Model.Table.Id && !x.IsDeleted).Count(); i++)
                {
                    // Example: with three non-deleted definitions for this table, i takes 0, 1 and
                    // 2. Each call receives the DbContext's AdditionalFields and
                    // AdditionalFieldDefinitions sets with the index and the model, so anything it
                    // creates goes through the same context that SaveAsync later passes to
                    // Model.Save.
                    AdditionalFieldsViewModel<ERP.Database.Supplier, SupplierModel>.GetOrCreateAdditionalField(this.DbContext.AdditionalFields, this.DbContext.AdditionalFieldDefinitions, i, this.Model);
                }
            }

        }

        public void BuildComboBoxes()
        {
        }

        /// <summary>
        /// Returns true only when Model.Save gives back a database entity; a null result is
        /// reported to the user as a save error and returns false.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // Nothing in this method is awaited, so it runs to the end on the calling thread and
            // hands back an already completed task; an exception from Model.Save surfaces through
            // that task instead of being thrown at the call site.
            var databaseEntity = this.Model.Save(this.DbContext);

            if (databaseEntity != null)
            {
                // The source list is refreshed so the saved supplier appears there; the screen can
                // be opened without one, hence the null check.
                if (this.SourceEditableListViewModel != null)
                    this.SourceEditableListViewModel.Filter();

                // Messages are queued through the window's dispatcher because Enqueue touches the
                // UI, and SaveAsync may be resumed off the UI thread.
                this.Window.Dispatcher.Invoke((Action)(() =>
                {
                    // The success text is looked up by key with no fallback, unlike the error
                    // message below.
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                }));

                // True is returned only after the Enqueue call has run, because Dispatcher.Invoke
                // waits for its delegate to finish.
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke((Action)(() =>
                {
                    // The second argument is used when the key finds no text.
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                }));

                // The same wait applies here, so callers see false only once the error message has
                // been queued.
                return false;
            }
        }

        public override async Task CancelAsync()
        {
        }

        #region IDisposable Support
        /// <summary>
        /// The flag is checked only by Dispose; the property getters never read it, so reading a
        /// property after Dispose builds a fresh instance.
        /// </summary>
        private bool disposedValue = false; // Para detectar llamadas redundantes

        /// <summary>
        /// The base class is disposed first, before this instance's own sub-view-models;
        /// disposedValue keeps a second call from disposing them twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base call sits outside the disposedValue guard, so every Dispose call reaches
            // the base class, including repeated ones.
            base.Dispose(disposing);

            if (!this.disposedValue)
            {
                // Only owned view-models need Dispose; the combo dictionaries are just dropped so
                // the next read would reload them.
                if (disposing)
                {
                    // Each owned view-model is disposed and then its field set to null, so a later
                    // read of its property creates a new instance instead of handing back a
                    // disposed one.
                    if (this.geographicsSearchListViewModel != null)
                    {
                        this.geographicsSearchListViewModel.Dispose();
                        this.geographicsSearchListViewModel = null;
                    }
            
                    if (this.deadlinesDynaSearchListViewModel != null)
                    {
                        this.deadlinesDynaSearchListViewModel.Dispose();
                        this.deadlinesDynaSearchListViewModel = null;
                    }
            
                    if (this.certificationsComboItems != null)
                    {
                        this.certificationsComboItems = null;
                    }
            
                    if (this.declarationsComboItems != null)
                    {
                        this.declarationsComboItems = null;
                    }
            
                    if (this.depositsComboItems != null)
                    {
                        this.depositsComboItems = null;
                    }
            
                    if (this.vatComboItems != null)
                    {
                        this.vatComboItems = null;
                    }
            
                    if (this.transactionTypeComboItems != null)
                    {
                        this.transactionTypeComboItems = null;
                    }
            
                    if (this.bankComboItems != null)
                    {
                        this.bankComboItems = null;
                    }
            
                    if (this.paymentMethodComboItems != null)
                    {
                        this.paymentMethodComboItems = null;
                    }
            
                    if (this.carriageTypeComboItems != null)
                    {
                        this.carriageTypeComboItems = null;
                    }
                    
                    if(this.palletServiceComboItems != null)
                    {
                        this.palletServiceComboItems = null;
                    } 
                    
                    if (this.salesAgentComboItems != null)
                    {
                        this.salesAgentComboItems = null;
                    }
            
                    if (this.suppliersStatisticalGroupComboItems != null)
                    {
                        this.suppliersStatisticalGroupComboItems = null;
                    }
            
                    if (this.currencyComboItems != null)
                    {
                        this.currencyComboItems = null;
                    }
            
                    if(this.languageComboItems != null)
                    {
                        this.languageComboItems = null;
                    }

                    if (this.transportTypesComboItems != null)
                    {
                        this.transportTypesComboItems = null;
                    }
                    
                    if (this.deliveryDateTypesComboItems != null)
                    {
                        this.deliveryDateTypesComboItems = null;
                    }
                    
                    if (this.originIvasComboItems != null)
                    {
                        this.originIvasComboItems = null;
                    }
                    
                    if (this.supplierTypesComboItems != null)
                    {
                        this.supplierTypesComboItems = null;
                    }
                    
            
                    if (this.rateComboItems != null)
                    {
                        this.rateComboItems = null;
                    }
            
                    // A sub-list whose property was never read still has a null field and is
                    // skipped, so only sub-lists that were actually built are disposed.
                    if (this.addressBooksInnerEditableListViewModel != null)
                    {
                        this.addressBooksInnerEditableListViewModel.Dispose();
                        this.addressBooksInnerEditableListViewModel = null;
                    }
            
                    if (this.productCategoryDiscountsInnerEditableListViewModel != null)
                    {
                        this.productCategoryDiscountsInnerEditableListViewModel.Dispose();
                        this.productCategoryDiscountsInnerEditableListViewModel = null;
                    }
            
                    if (this.suppliersPlantsInnerEditableListViewModel != null)
                    {
                        this.suppliersPlantsInnerEditableListViewModel.Dispose();
                        this.suppliersPlantsInnerEditableListViewModel = null;
                    }
            
                    if (this.supplierExtraCostsInnerEditableListViewModel != null)
                    {
                        this.supplierExtraCostsInnerEditableListViewModel.Dispose();
                        this.supplierExtraCostsInnerEditableListViewModel = null;
                    }
                }

                // The flag is set even when disposing is false, so after such a call a later
                // Dispose(true) skips all of the field cleanup above.
                disposedValue = true;
            }
        }
        #endregion
		
	}
}
