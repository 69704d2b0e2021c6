/*
 * Backs the supplier edit dialog. The constructor loads one supplier through SupplierModel along
 * with its child collections. Lazily built properties then supply three kinds of object: lookup
 * dictionaries for the combo boxes, search list view models seeded from the supplier's CityId and
 * DeadlineId, and inner editable list view models over the supplier's collections. Each lazy
 * property builds its value on first read and caches it in a backing field, so Model must be
 * assigned in the constructor before any binding reads them. The detail lists get the same
 * DbContext that SaveAsync hands to Model.Save, and CancelAsync closes the dialog and then reloads
 * the entity through that context.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Components;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.AddressBooks;
    using ERP.Core.ViewModels.AdditionalFields;
    using ERP.Core.ViewModels.Deadlines;
    using ERP.Core.ViewModels.ProductCategoryDiscounts;
    using ERP.Core.ViewModels.SupplierExtraCosts;
    using ERP.Database;
    using ERP.Domain.Components;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Data.Entity;
    using System;

    /// <summary>Classe SupplierEdit ViewModel.</summary>
    /// <seealso cref="BaseEditViewModel{T,U}" />
    public class SupplierEditViewModel : BaseEditViewModel<SupplierModel, Supplier>
    {
        #region Indirect navigation properties ViewModels

        /// <summary>
        /// Cached city search list view model. It is built on first read of
        /// GeographicsSearchListViewModel or assigned through its setter, and Dispose disposes it.
        /// </summary>
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        /// <summary>
        /// Cached deadline search list view model. It has no setter, so only its getter creates it
        /// and only Dispose clears it.
        /// </summary>
        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;

        /// <summary>Obtiene la relación indirecta Geographics ViewModel.</summary>
        /// <value>Indirect navigation property Geographics ViewModel.</value>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                // Built on first read with the supplier's CityId as it is at that moment. Later
                // changes to CityId don't rebuild the cached instance.
                if (_geographicsSearchListViewModel == null)
                {
                    // Model must already be assigned here, which the constructor ensures. Window
                    // comes from the base class and is passed along unchanged.
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId, Window);
                }
                return _geographicsSearchListViewModel;
            }
            // Assigning replaces the cached instance, and the one held here when Dispose runs is
            // the one disposed. Assigning null makes the next get build a fresh instance from the
            // current CityId.
            set { _geographicsSearchListViewModel = value; }
        }

        /// <summary>Obtiene la relación indirecta Deadlines ViewModel.</summary>
        /// <value>Indirect navigation property Deadlines ViewModel.</value>
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                // Same lazy pattern as the city search, seeded with DeadlineId as read at first
                // access.
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, Window);
                }
                return _deadlinesDynaSearchListViewModel;
            }
        }

        #endregion

        #region ComboBox Items

        /// <summary>
        /// Lookup caches for the combo boxes, each keyed by row Id with a display string. Each
        /// stays null until its property is first read.
        /// </summary>
        private Dictionary<int, string> _certificationsComboItems;
        private Dictionary<int, string> _declarationsComboItems;
        private Dictionary<int, string> _depositsComboItems;
        /// <summary>
        /// Filled from the same deposit query as _depositsComboItems but cached separately, so the
        /// two combos never share one dictionary instance.
        /// </summary>
        private Dictionary<int, string> _defaultInboundDepositsComboItems;
        private Dictionary<int, string> _vatComboItems;
        private Dictionary<int, string> _transactionTypeComboItems;
        private Dictionary<int, string> _bankComboItems;
        private Dictionary<int, string> _paymentMethodComboItems;
        private Dictionary<int, string> _carriageTypeComboItems;
        private Dictionary<int, string> _palletServiceComboItems;
        private Dictionary<int, string> _salesAgentComboItems;
        private Dictionary<int, string> _suppliersStatisticalGroupComboItems;
        private Dictionary<int, string> _currencyComboItems;
        private Dictionary<int, string> _languageComboItems;
        private Dictionary<int, string> _transportTypesComboItems;
        private Dictionary<int, string> _deliveryDateTypesComboItems;
        private Dictionary<int, string> _originIvasComboItems;
        private Dictionary<int, string> _supplierTypesComboItems;
        private Dictionary<int, string> _rateComboItems;
        private Dictionary<int, string> _documentTypeComboItems;

        /// <summary>Obtiene el ComboBox de certificaciones.</summary>
        /// <value>ComboBox de certificaciones.</value>
        public Dictionary<int, string> CertificationsComboItems
        {
            get
            {
                // A null field means not loaded yet. An empty table yields an empty dictionary,
                // which is cached and not queried again.
                if (_certificationsComboItems == null)
                {
                    // The using block disposes the model only after ToDictionary has enumerated
                    // every row, so the query is fully materialized before the model goes away.
                    using (CertificationModel model = new CertificationModel())
                    {
                        // Soft-deleted rows are left out. Each value joins Code and Description,
                        // so Code "A1" with Description "Steel" shows as "A1 - Steel".
                        // ToDictionary throws if two rows share an Id.
                        _certificationsComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _certificationsComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de declaraciones.</summary>
        /// <value>ComboBox de declaraciones.</value>
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using (DeclarationModel model = new DeclarationModel())
                    {
                        // Same soft-delete filter and "Code - Description" text as the
                        // certifications list.
                        _declarationsComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _declarationsComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de depositos.</summary>
        /// <value>ComboBox de depositos.</value>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (DepositModel model = new DepositModel())
                    {
                        // Deposit rows, filtered and formatted as for certifications.
                        _depositsComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _depositsComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de depositos de entradas predeterminado.</summary>
        /// <value>ComboBox de depositos del tercero.</value>
        public Dictionary<int, string> DefaultInboundDepositsComboItems
        {
            get
            {
                if (_defaultInboundDepositsComboItems == null)
                {
                    using (DepositModel model = new DepositModel())
                    {
                        // Runs the same deposit query again, so reading both deposit properties
                        // costs two round trips.
                        _defaultInboundDepositsComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _defaultInboundDepositsComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de IVAS.</summary>
        /// <value>ComboBox de IVAS.</value>
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    using (VatModel model = new VatModel())
                    {
                        // VAT rows, filtered and formatted as for certifications.
                        _vatComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _vatComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de tipos de transacción.</summary>
        /// <value>ComboBox de tipos de transacción.</value>
        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                if (_transactionTypeComboItems == null)
                {
                    using (TransactionTypeModel model = new TransactionTypeModel())
                    {
                        // Both ids come from application settings, not from the database. If the
                        // settings return 3 for Customer and 5 for Outbound, only non-deleted
                        // transaction types with AccountTypeId 3 and TreatmentId 5 reach the
                        // combo.
                        int customer = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                        int outbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                        // Unlike the other lookups, this filter narrows by two setting-driven ids
                        // on top of the soft-delete check, so the combo lists a subset of
                        // transaction types.
                        _transactionTypeComboItems = model.GetEntities(
                            x => x.TreatmentId == outbound && x.AccountTypeId == customer && !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _transactionTypeComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de bancos.</summary>
        /// <value>ComboBox de bancos.</value>
        public Dictionary<int, string> BankComboItems
        {
            get
            {
                if (_bankComboItems == null)
                {
                    using (BankModel model = new BankModel())
                    {
                        // The display text joins Abi and Cab with " - " instead of Code and
                        // Description.
                        _bankComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Abi + " - " + x.Cab })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _bankComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de métodos de pago.</summary>
        /// <value>ComboBox de métodos de pago.</value>
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                {
                    using (PaymentMethodModel model = new PaymentMethodModel())
                    {
                        // Payment methods, filtered and formatted as for certifications.
                        _paymentMethodComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _paymentMethodComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de tipos de porte.</summary>
        /// <value>ComboBox de tipos de porte.</value>
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using (CarriageTypeModel model = new CarriageTypeModel())
                    {
                        // Carriage types, filtered and formatted as for certifications.
                        _carriageTypeComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _carriageTypeComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de servicios de palets.</summary>
        /// <value>ComboBox de servicios de palets.</value>
        public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                if (_palletServiceComboItems == null)
                {
                    // Generic combo items share one table and are told apart by the Description of
                    // their parent ComboBox. This property keeps the items whose parent is
                    // "PalletServices".
                    using (ComboBoxItemModel model = new ComboBoxItemModel())  // type of service
                    {
                        // The include list names the ComboBox navigation so each item's parent row
                        // is loaded for the filter. The display text is looked up in App.Resources
                        // by NameResourceKey rather than read from the row.
                        _palletServiceComboItems = model.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "PalletServices",
                            new List<string> { nameof(ComboBoxItem.ComboBox) })
                            .Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _palletServiceComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de agentes de ventas.</summary>
        /// <value>ComboBox de agentes de ventas.</value>
        public Dictionary<int, string> SalesAgentComboItems
        {
            get
            {
                if (_salesAgentComboItems == null)
                {
                    using (SalesAgentModel model = new SalesAgentModel())
                    {
                        // Sales agents, filtered and formatted as for certifications.
                        _salesAgentComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _salesAgentComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de grupos de suppliers estadísticos.</summary>
        /// <value>ComboBox de grupos de suppliers estadísticos.</value>
        public Dictionary<int, string> SuppliersStatisticalGroupComboItems
        {
            get
            {
                if (_suppliersStatisticalGroupComboItems == null)
                {
                    using (SuppliersStatisticalGroupModel model = new SuppliersStatisticalGroupModel())
                    {
                        // Statistical groups, filtered and formatted as for certifications.
                        _suppliersStatisticalGroupComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _suppliersStatisticalGroupComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de divisas.</summary>
        /// <value>ComboBox de divisas.</value>
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using (CurrencyModel model = new CurrencyModel())
                    {
                        // Currencies, filtered and formatted as for certifications.
                        _currencyComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _currencyComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de idiomas.</summary>
        /// <value>ComboBox de idiomas.</value>
        public Dictionary<int, string> LanguageComboItems
        {
            get
            {
                if (_languageComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // Items under "DocumentLanguages". Unlike the other ComboBoxItem lists,
                        // the display text is the stored Name, not a resource lookup.
                        _languageComboItems = model.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "DocumentLanguages",
                            new List<string> { nameof(ComboBoxItem.ComboBox) })
                            .Select(x => new { x.Id, Value = x.Name })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _languageComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de tipos de transporte.</summary>
        /// <value>ComboBox de tipos de transporte.</value>
        public Dictionary<int, string> TransportTypesComboItems
        {
            get
            {
                if (_transportTypesComboItems == null)
                {
                    using (TransportTypeModel model = new TransportTypeModel())
                    {
                        // Transport types, filtered and formatted as for certifications.
                        _transportTypesComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _transportTypesComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de tipos de fecha de entrega.</summary>
        /// <value>ComboBox de tipos de fecha de entrega.</value>
        public Dictionary<int, string> DeliveryDateTypesComboItems
        {
            get
            {
                if (_deliveryDateTypesComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // Items under "SupplierDeliveryDateTypes", with text resolved through
                        // App.Resources as for pallet services.
                        _deliveryDateTypesComboItems = model.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "SupplierDeliveryDateTypes",
                            new List<string> { nameof(ComboBoxItem.ComboBox) })
                            .Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _deliveryDateTypesComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de orígenes de IVA.</summary>
        /// <value>ComboBox de orígenes de IVA.</value>
        public Dictionary<int, string> OriginIvasComboItems
        {
            get
            {
                if (_originIvasComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // Items under "SupplierOriginIVA", with text resolved through
                        // App.Resources.
                        _originIvasComboItems = model.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "SupplierOriginIVA",
                            new List<string> { nameof(ComboBoxItem.ComboBox) })
                            .Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _originIvasComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de tipos de suppliers.</summary>
        /// <value>ComboBox de tipos de suppliers.</value>
        public Dictionary<int, string> SupplierTypesComboItems
        {
            get
            {
                if (_supplierTypesComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // Items under "SupplierType", with text resolved through App.Resources.
                        _supplierTypesComboItems = model.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "SupplierType",
                            new List<string> { nameof(ComboBoxItem.ComboBox) })
                            .Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _supplierTypesComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de tarifas.</summary>
        /// <value>ComboBox de tarifas.</value>
        public Dictionary<int, string> RateComboItems
        {
            get
            {
                if (_rateComboItems == null)
                {
                    using (RateModel model = new RateModel())
                    {
                        // There is no Select projection here: the text is built in ToDictionary's
                        // value selector, giving the same "Code - Description" shape as the other
                        // lists.
                        _rateComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _rateComboItems;
            }
        }

        /// <summary>Obtiene el ComboBox de tipo de documento.</summary>
        /// <value>ComboBox de tipo de documento.</value>
        public Dictionary<int, string> DocumentTypeComboItems
        {
            get
            {
                if (_documentTypeComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // Items under "DocumentTypes", with text resolved through App.Resources.
                        _documentTypeComboItems = model.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "DocumentTypes",
                            new List<string> { nameof(ComboBoxItem.ComboBox) })
                            .Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _documentTypeComboItems;
            }
        }

        #endregion

        #region Detail Tables ViewModels
        
        /// <summary>
        /// The detail list view models below are created lazily from the supplier entity's
        /// collections and this view model's DbContext, which is the context SaveAsync later passes
        /// to Model.Save.
        /// </summary>
        private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;

        /// <summary>Obtiene la relación AddressBooks Inner Editable List ViewModel.</summary>
        /// <value>AddressBooks Inner Editable List ViewModel.</value>
        public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
        {
            get
            {
                if (_addressBooksInnerEditableListViewModel == null)
                {
                    // Wraps the entity's AddressBooks collection. Only this list also receives the
                    // literal "Supplier" as a third argument.
                    _addressBooksInnerEditableListViewModel = new AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, "Supplier");
                }
                return _addressBooksInnerEditableListViewModel;
            }
        }
        private ProductCategoryDiscountsInnerEditableListViewModel _productCategoryDiscountsInnerEditableListViewModel;

        /// <summary>Obtiene la relación ProductCategoryDiscounts Inner Editable List ViewModel.</summary>
        /// <value>ProductCategoryDiscounts Inner Editable List ViewModel.</value>
        public ProductCategoryDiscountsInnerEditableListViewModel ProductCategoryDiscountsInnerEditableListViewModel
        {
            get
            {
                if (_productCategoryDiscountsInnerEditableListViewModel == null)
                {
                    // Wraps the ProductCategoryDiscounts collection, which the constructor names
                    // in its include list.
                    _productCategoryDiscountsInnerEditableListViewModel = new ProductCategoryDiscountsInnerEditableListViewModel(Model.Entity.ProductCategoryDiscounts, DbContext);
                }
                return _productCategoryDiscountsInnerEditableListViewModel;
            }
        }
        private SuppliersPlantsInnerEditableListViewModel _suppliersPlantsInnerEditableListViewModel;

        /// <summary>Obtiene la relación SuppliersPlants Inner Editable List ViewModel.</summary>
        /// <value>SuppliersPlants Inner Editable List ViewModel.</value>
        public SuppliersPlantsInnerEditableListViewModel SuppliersPlantsInnerEditableListViewModel
        {
            get
            {
                if (_suppliersPlantsInnerEditableListViewModel == null)
                {
                    // Wraps the entity's SupplierPlants collection; the constructor's include list
                    // also names each plant's Plant navigation.
                    _suppliersPlantsInnerEditableListViewModel = new SuppliersPlantsInnerEditableListViewModel(Model.Entity.SupplierPlants, DbContext);
                }
                return _suppliersPlantsInnerEditableListViewModel;
            }
        }
        private SupplierExtraCostsInnerEditableListViewModel _supplierExtraCostsInnerEditableListViewModel;

        /// <summary>Obtiene la relación SuppilerExtraCosts Inner Editable List ViewModel.</summary>
        /// <value>SuppilerExtraCosts Inner Editable List ViewModel.</value>
        public SupplierExtraCostsInnerEditableListViewModel SupplierExtraCostsInnerEditableListViewModel
        {
            get
            {
                if (_supplierExtraCostsInnerEditableListViewModel == null)
                {
                    // Wraps the SupplierExtraCosts collection with the shared DbContext.
                    _supplierExtraCostsInnerEditableListViewModel = new SupplierExtraCostsInnerEditableListViewModel(Model.Entity.SupplierExtraCosts, DbContext);
                }
                return _supplierExtraCostsInnerEditableListViewModel;
            }
        }

        #endregion

        /// <summary>Inicializa una nueva instancia de la clase <see cref="SupplierEditViewModel" />.</summary>
        /// <param name="editableListViewModel">Viewmodel padre del dialogo.</param>
        /// <param name="supplierId">Id del tercero.</param>
        public SupplierEditViewModel(IEditableListViewModel<SupplierModel, Supplier> editableListViewModel, int supplierId) :
                base(editableListViewModel, supplierId, null)
        {
            // Model must be set before InitializeViewModel and before any lazy property runs,
            // since they all read Model.Entity. The include paths are built with nameof, so the
            // first reads "SupplierPlants.Plant" and the second "AddressBooks.AddressBookDetails",
            // while the last two name collections directly.
            Model = new SupplierModel(supplierId, DbContext, new List<string>()
            {
                nameof(Supplier.SupplierPlants) + "." + nameof(SupplierPlant.Plant), nameof(Supplier.AddressBooks) + "." + nameof(AddressBook.AddressBookDetails),
                nameof(Supplier.ProductCategoryDiscounts), nameof(Supplier.SupplierExtraCosts),
            });
            // Clears the inherited canDuplicate flag for this dialog.
            canDuplicate = false;
            // Runs only after Model is assigned, so initialization sees the loaded supplier.
            InitializeViewModel();
            // Additional fields are prepared only when CustomizedCode.IsMaghreb() returns true;
            // otherwise the constructor ends after initialization.
            if (CustomizedCode.IsMaghreb())
            {
                // Load() runs the query at once and attaches this record's non-deleted additional
                // fields, with their definitions, to the context before the per-index calls below.
                DbContext.AdditionalFields.Where(x => x.RecordId == Model.Entity.Id && !x.IsDeleted).Include(x => x.AdditionalFieldDefinition).Load();
                // The bound counts the non-deleted definitions for the model's table and is
                // evaluated before every pass. With 4 such definitions, i runs from 0 to 3 and
                // GetOrCreateAdditionalField is called four times.
                for (int i = 0; i < DbContext.AdditionalFieldDefinitions.Count(x => x.TableId == Model.Table.Id && !x.IsDeleted); i++)
                {
                    // Each call receives both DbSets, the current index and the model.
                    AdditionalFieldsViewModel<Supplier, SupplierModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, Model);
                }
            }
        }

        /// <summary>Guarda los cambios realizados en el <see cref="SupplierModel" />.</summary>
        public override async Task<bool> SaveAsync()
        {
            // Save runs synchronously against the shared DbContext. A non-null Supplier counts as
            // success and null as failure. An exception thrown by Save is not caught here and
            // surfaces through the returned task.
            Supplier result = Model.Save(DbContext);

            if (result != null)
            {
                // Dispatcher.Invoke runs the enqueue on Window's UI thread and waits for it, so
                // the message is queued before true is returned.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                // The failure path queues the save-error text and returns false, so callers can
                // tell the two outcomes apart.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }

        /// <summary>Cancela los cambios realizados en el <see cref="SupplierModel" />.</summary>
        public override async Task CancelAsync()
        {
            // The dialog is closed first, on the application's UI dispatcher, before any reload
            // runs.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
            // Only entities not flagged IsNew are reloaded. Entity Framework's reload overwrites
            // the tracked entity's property values with the database values and marks it
            // unchanged, dropping edits made in the dialog.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Guards this class's own cleanup so that repeated Dispose calls run it only once.
        /// </summary>
        private bool disposedValue = false; // Para detectar llamadas redundantes

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first on every call, even when this class's guard is
            // already set.
            base.Dispose(disposing);
            // After the first call disposedValue is true and everything below is skipped.
            if (!disposedValue)
            {
                // Managed cleanup runs only when disposing is true; with false, only the flag is
                // set.
                if (disposing)
                {
                    #region Indirect navigation properties ViewModels
                    // Child view models are disposed only if their getters ever created them.
                    // Nulling the field afterwards means a later getter read builds a new instance
                    // rather than returning a disposed one.
                    if (_geographicsSearchListViewModel != null)
                    {
                        _geographicsSearchListViewModel.Dispose();
                        _geographicsSearchListViewModel = null;
                    }

                    if (_deadlinesDynaSearchListViewModel != null)
                    {
                        _deadlinesDynaSearchListViewModel.Dispose();
                        _deadlinesDynaSearchListViewModel = null;
                    }
                    #endregion
                    #region ComboBox Items
                    // The dictionaries hold nothing to dispose, so they are only dropped; a later
                    // read of a cleared property would query the database again.
                    if (_certificationsComboItems != null)
                    {
                        _certificationsComboItems = null;
                    }

                    if (_declarationsComboItems != null)
                    {
                        _declarationsComboItems = null;
                    }

                    if (_depositsComboItems != null)
                    {
                        _depositsComboItems = null;
                    }

                    if (_vatComboItems != null)
                    {
                        _vatComboItems = null;
                    }

                    if (_transactionTypeComboItems != null)
                    {
                        _transactionTypeComboItems = null;
                    }

                    if (_bankComboItems != null)
                    {
                        _bankComboItems = null;
                    }

                    if (_paymentMethodComboItems != null)
                    {
                        _paymentMethodComboItems = null;
                    }

                    if (_carriageTypeComboItems != null)
                    {
                        _carriageTypeComboItems = null;
                    }

                    if (_palletServiceComboItems != null)
                    {
                        _palletServiceComboItems = null;
                    }

                    if (_salesAgentComboItems != null)
                    {
                        _salesAgentComboItems = null;
                    }

                    if (_suppliersStatisticalGroupComboItems != null)
                    {
                        _suppliersStatisticalGroupComboItems = null;
                    }

                    if (_currencyComboItems != null)
                    {
                        _currencyComboItems = null;
                    }

                    if (_languageComboItems != null)
                    {
                        _languageComboItems = null;
                    }

                    if (_transportTypesComboItems != null)
                    {
                        _transportTypesComboItems = null;
                    }

                    if (_deliveryDateTypesComboItems != null)
                    {
                        _deliveryDateTypesComboItems = null;
                    }

                    if (_originIvasComboItems != null)
                    {
                        _originIvasComboItems = null;
                    }

                    if (_supplierTypesComboItems != null)
                    {
                        _supplierTypesComboItems = null;
                    }

                    if (_rateComboItems != null)
                    {
                        _rateComboItems = null;
                    }
                    #endregion
                    #region Detail Tables ViewModels
                    // Detail list view models created by their getters are disposed and released
                    // here.
                    if (_addressBooksInnerEditableListViewModel != null)
                    {
                        _addressBooksInnerEditableListViewModel.Dispose();
                        _addressBooksInnerEditableListViewModel = null;
                    }

                    if (_productCategoryDiscountsInnerEditableListViewModel != null)
                    {
                        _productCategoryDiscountsInnerEditableListViewModel.Dispose();
                        _productCategoryDiscountsInnerEditableListViewModel = null;
                    }

                    if (_suppliersPlantsInnerEditableListViewModel != null)
                    {
                        _suppliersPlantsInnerEditableListViewModel.Dispose();
                        _suppliersPlantsInnerEditableListViewModel = null;
                    }

                    if (_supplierExtraCostsInnerEditableListViewModel != null)
                    {
                        _supplierExtraCostsInnerEditableListViewModel.Dispose();
                        _supplierExtraCostsInnerEditableListViewModel = null;
                    }
                    #endregion
                }
                // Set whether or not disposing was true, so the cleanup never runs again.
                disposedValue = true;
            }
        }
        #endregion
    }
}
