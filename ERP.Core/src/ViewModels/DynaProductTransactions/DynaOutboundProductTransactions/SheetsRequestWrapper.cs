/*
 * Models one sheet row of a customer request for editing and refusal. The constructor stores the
 * id, customer code and row, then sets the production and request quality ids, whose setters each
 * open a database context to load paper types and grammages text, and finally prices the row.
 * Combo dictionaries and search lists are built on first read and cached. The two quality search
 * lists are coupled: a selection in either one clears and rebuilds the other's filters and compare
 * item, and building the production list reads the request list's selection. Refusal is toggled
 * through a command that parses its string parameter.
 */
using DynaConnect.DynapackIO.Serialization.ObjectModels;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    /// <summary>
    /// One sheet row of a request, with quality, unit, certification and declaration lookups; the
    /// price is computed on construction.
    /// </summary>
    public class SheetsRequestWrapper : BaseViewModel
    {

        #region Commands

        #region Manage Sheets Refuse

        /// <summary>
        /// Built on first read and cached, so every binding gets the same command instance.
        /// </summary>
        private DelegateCommand _manageSheetsRefuseCommand;
        public DelegateCommand ManageSheetsRefuseCommand
        {
            get
            {
                // The parameter is cast with as, so a non-string parameter reaches
                // ManageSheetsRefuse as null, and bool.Parse then throws.
                if (_manageSheetsRefuseCommand == null)
                    _manageSheetsRefuseCommand = new DelegateCommand(param => this.ManageSheetsRefuse(param as string));

                return _manageSheetsRefuseCommand;
            }
        }

        /// <summary>
        /// Goes through the IsRefused setter, so passing "False" also clears Motive, while "True"
        /// keeps whatever Motive already holds.
        /// </summary>
        public void ManageSheetsRefuse(string isRefused)
        {
            // As with boxes, only "True" or "False" parse; anything else throws.
            this.IsRefused = bool.Parse(isRefused);
        }

        #endregion

        #endregion

        #region Instances and Properties

        /// <summary>
        /// Cached after the first read, so later changes to the row's DestinationId do not rebuild
        /// the list.
        /// </summary>
        private CustomersDestinationsDynaSearchListViewModel _customerDestinationsSearchListViewModel;
        public CustomersDestinationsDynaSearchListViewModel CustomerDestinationsSearchListViewModel
        {
            get
            {
                if (_customerDestinationsSearchListViewModel == null)
                {
                    // A null DestinationId becomes 0 through GetValueOrDefault. SheetOrderRow must
                    // be set before the first read, or this throws.
                    _customerDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(this.SheetOrderRow.DestinationId.GetValueOrDefault(), this.Window)
                    {
                        CanAddPermission = false
                    };
                }

                return _customerDestinationsSearchListViewModel;
            }
        }

        /// <summary>
        /// Keys are unit ids, and values are the codes shown in the combo box.
        /// </summary>
        private Dictionary<int, string> _measureUnitComboItems;
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the query has finished before
                    // the model is disposed.
                    using (var measureUnitModel =
                        new Core.Models.MeasureUnitModel())
                    {
                        // Only units usable on sheet orders are offered; a null code is shown as
                        // empty text.
                        _measureUnitComboItems =
                            measureUnitModel.GetEntities(x => !x.IsDeleted && x.IsAvailableOnSheetsOrders).Select(x =>
                                                new
                                                {
                                                    Id = x.Id,
                                                    Code = (x.Code ?? "")
                                                })
                                            .ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return _measureUnitComboItems;
            }
        }

        private QualitiesDynaSearchListViewModel _productionQualitiesSearchListViewModel;
        public QualitiesDynaSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    // The production quality list depends on the request list: building it reads
                    // RequestQualitiesSearchListViewModel.SelectedModel, so the request list is
                    // built first.
                    _productionQualitiesSearchListViewModel =
                        new QualitiesDynaSearchListViewModel(this.SheetOrderRow.ProductionQualityId, this.Window);

                    // Base filters for this list: production qualities only, and never type 1.
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != 1);
                    // The flute filter uses the request selection at build time and applies only
                    // when there is one.
                    var requestQualityItem = this.RequestQualitiesSearchListViewModel.SelectedModel;
                    if (requestQualityItem != null)
                        _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.FluteId == requestQualityItem.FluteId);
                    // Set even when nothing is selected in the request list, in which case the
                    // compare item is null.
                    _productionQualitiesSearchListViewModel.CompareQualityItem = requestQualityItem;
                    // Picking a production quality rebuilds the request list's filters. Clear is
                    // required, since otherwise each change would stack more flute filters.
                    _productionQualitiesSearchListViewModel.OnSelectedModelChanged =
                        (QualityDynaSearchItem qualityItem) =>
                        {
                            // The lambda rewrites the other list's filters and compare item but
                            // does not change its selection.
                            this.RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Clear();
                            this.RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                            // Type 2 qualities do not restrict the other list's flute and clear
                            // its compare item.
                            if (qualityItem != null && qualityItem.QualityType != 2)
                            {
                                this.RequestQualitiesSearchListViewModel.CompareQualityItem = qualityItem;
                                // Example: choosing a production quality of type 3 with flute 5
                                // leaves the request list filtered to requested qualities, flute 5
                                // and type other than 1. Choosing one of type 2 leaves only the
                                // first and last of these.
                                this.RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.FluteId == qualityItem.FluteId);
                            }
                            else
                            {
                                this.RequestQualitiesSearchListViewModel.CompareQualityItem = null;
                            }
                            // The type 1 exclusion is re-added after Clear so it always applies.
                            this.RequestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != 1);
                        };
                    // Set after the callback is attached, in the same first build.
                    _productionQualitiesSearchListViewModel.CanAddPermission = false;
                }

                return _productionQualitiesSearchListViewModel;
            }
        }

        private QualitiesDynaSearchListViewModel _requestQualitiesSearchListViewModel;
        public QualitiesDynaSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    // Unlike the production list, no flute filter is added when it is built; one
                    // appears only after a production quality is chosen.
                    _requestQualitiesSearchListViewModel =
                        new QualitiesDynaSearchListViewModel(this.SheetOrderRow.RequestQualityId, this.Window);

                    // Base filters for this list: requested qualities only, and never type 1.
                    _requestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                    _requestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != 1);
                    // Mirror of the production side: picking a request quality rebuilds the
                    // production filters the same way.
                    _requestQualitiesSearchListViewModel.OnSelectedModelChanged =
                        (QualityDynaSearchItem qualityItem) =>
                        {
                            this.ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Clear();
                            this.ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                            if (qualityItem != null && qualityItem.QualityType != 2)
                            {
                                this.ProductionQualitiesSearchListViewModel.CompareQualityItem = qualityItem;
                                // The captured qualityItem is the one passed to this call, so each
                                // selection adds a filter for its own flute after the Clear above.
                                this.ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.FluteId == qualityItem.FluteId);
                            }
                            else
                            {
                                this.ProductionQualitiesSearchListViewModel.CompareQualityItem = null;
                            }
                            this.ProductionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.QualityType != 1);
                        };
                    // Set once during the first build, the same as on the production list.
                    _requestQualitiesSearchListViewModel.CanAddPermission = false;
                }

                return _requestQualitiesSearchListViewModel;
            }
        }

        /// <summary>
        /// Keys are certification ids, and values are "code - description" strings built in the
        /// query.
        /// </summary>
        private Dictionary<int, string> _certificationComboItems;
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (var certificationModel =
                        new Core.Models.CertificationModel())
                    {
                        // Shown as "code - description"; ToDictionary throws if two rows share an
                        // Id.
                        _certificationComboItems =
                            certificationModel.GetEntities(x => !x.IsDeleted).Select(x =>
                                                new
                                                {
                                                    Id = x.Id,
                                                    Code = (x.Code + " - " + x.Description)
                                                })
                                            .ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return _certificationComboItems;
            }
        }

        private Dictionary<int, string> _declarationsComboItems;
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    // As with the other combos, the dictionary is materialized before the model is
                    // disposed, and it is cached for the life of this wrapper.
                    using (var declarationModel =
                        new Core.Models.DeclarationModel())
                    {
                        _declarationsComboItems =
                            declarationModel.GetEntities(x => !x.IsDeleted).Select(x =>
                                                new
                                                {
                                                    Id = x.Id,
                                                    Code = (x.Code + " - " + x.Description)
                                                })
                                            .ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return _declarationsComboItems;
            }
        }

        /// <summary>
        /// The quality setters, the destination and quality lists and GetAndSetPrice all
        /// dereference this, so it has to be assigned before any of them run.
        /// </summary>
        public SheetOrderRow SheetOrderRow { get; set; }

        /// <summary>
        /// Filled only by the RequestQualityId setter.
        /// </summary>
        private string _requestPaperTypesGrammages;
        public string RequestPaperTypesGrammages
        {
            get { return _requestPaperTypesGrammages; }
            set { _requestPaperTypesGrammages = value; this.NotifyPropertyChanged("RequestPaperTypesGrammages"); }
        }

        /// <summary>
        /// The IsRefused setter blanks this when refusal is turned off.
        /// </summary>
        private string _motive;
        public string Motive
        {
            get { return _motive; }
            set { _motive = value; this.NotifyPropertyChanged("Motive"); }
        }

        /// <summary>
        /// Filled only by the ProductionQualityId setter, which skips the lookup for 0.
        /// </summary>
        private string _productionPaperTypesGrammages;
        public string ProductionPaperTypesGrammages
        {
            get { return _productionPaperTypesGrammages; }
            set { _productionPaperTypesGrammages = value; this.NotifyPropertyChanged("ProductionPaperTypesGrammages"); }
        }

        private int _requestQualityId;
        public int RequestQualityId
        {
            get { return _requestQualityId; }
            set
            {
                // Each set opens a database context to reload the paper types and grammages text,
                // so setting it in a loop costs one query per set.
                _requestQualityId = value;

                // The field is stored before the lookup, and the id's change notification is
                // raised only after RequestPaperTypesGrammages has been refreshed. Unlike the
                // production setter, 0 is not skipped here.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var requestQualityModel = new QualityModel(value, dbContext);

                    this.RequestPaperTypesGrammages = requestQualityModel.PaperTypesGrammages;
                }

                this.NotifyPropertyChanged("RequestQualityId");
            }
        }

        private int _productionQualityId;
        public int ProductionQualityId
        {
            get { return _productionQualityId; }
            set
            {
                _productionQualityId = value;

                // Unlike RequestQualityId, this is written through to the row, because
                // GetAndSetPrice reads ProductionQualityId from the row.
                this.SheetOrderRow.ProductionQualityId = value;

                // The context is opened for every value, including 0, but it is used only when the
                // value is non-zero.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // For 0 the lookup is skipped, and the previous grammages text stays in place.
                    if (!MathExtensions.IsNullOrZero(value))
                    {
                        var productionQualityModel = new QualityModel(value, dbContext);

                        // The setter raises its own notification, so the grammages text refreshes
                        // before ProductionQualityId's notification.
                        this.ProductionPaperTypesGrammages = productionQualityModel.PaperTypesGrammages;
                    }
                }

                this.NotifyPropertyChanged("ProductionQualityId");
            }
        }

        private bool _isConfirmed;
        public bool IsConfirmed
        {
            get { return _isConfirmed; }
            set { _isConfirmed = value; this.NotifyPropertyChanged("IsConfirmed"); }
        }

        /// <summary>
        /// Paired with Motive. Turning refusal off discards the motive, and turning it on keeps the
        /// existing text.
        /// </summary>
        private bool _isRefused;
        public bool IsRefused
        {
            get { return _isRefused; }
            set
            {
                _isRefused = value;
                // Setting false clears Motive through its setter, and Motive is also notified
                // below in both cases.
                if (!value)
                {
                    Motive = String.Empty;
                }
                this.NotifyPropertyChanged("IsRefused");
                this.NotifyPropertyChanged("Motive");
            }
        }

        /// <summary>
        /// The string id passed in by the constructor. Nothing in this class reads it.
        /// </summary>
        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged(nameof(Id)); }
        }

        /// <summary>
        /// Starts at 0 and changes only when GetAndSetPrice gets a non-zero unit back or the user
        /// picks one. Example: a returned unit of 4 sets it to 4, and a returned 0 keeps the
        /// current value.
        /// </summary>
        private int _measureUnitId;
        public int MeasureUnitId
        {
            get { return _measureUnitId; }
            set { _measureUnitId = value; this.NotifyPropertyChanged(nameof(MeasureUnitId)); }
        }

        /// <summary>
        /// Written by GetAndSetPrice, and its setter raises the notification that refreshes the
        /// view.
        /// </summary>
        private decimal _price;
        public decimal Price
        {
            get { return _price; }
            set { _price = value; this.NotifyPropertyChanged(nameof(Price)); }
        }

        /// <summary>
        /// A plain property with no notification, so changing it later does not reprice the row
        /// until GetAndSetPrice is called again.
        /// </summary>
        public string CustomerCode { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Prices the row for the customer from quality, quantity, sheet size, transport distance
        /// and carriage type.
        /// </summary>
        public void GetAndSetPrice()
        {
            // One context serves both the customer and distance lookups and is disposed once the
            // price is set.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws when no live customer has CustomerCode, and since the constructor
                // calls this, construction fails too.
                var customer = dbContext.Customers.Where(x => x.Code == CustomerCode && !x.IsDeleted).First();

                // The distance depends only on the customer id, not on the row's destination.
                var distance = DistanceTransportCostModel.GetSheetsOrderRowsDistance(dbContext, customer.Id);


                // The quality passed is the row's ProductionQualityId, which the
                // ProductionQualityId setter keeps in step with this wrapper. Currency and
                // carriage type come from the customer, and quantity and sheet size from the row.
                Price =
                    SheetsCatalogRowFormatHelper.GetSheetsCatalogRowFormatPrice(
                        customer.Id,
                        customer.CurrencyId,
                        SheetOrderRow.ProductionQualityId,
                        SheetOrderRow.Quantity,
                        SheetOrderRow.SheetWidth,
                        SheetOrderRow.SheetLength,
                        distance,
                        customer.CarriageTypeId,
                        out int sheetOrderRowMeasureUnitId, null, null);

                // A returned unit of 0 means none was given, so the current unit is kept.
                if (sheetOrderRowMeasureUnitId != 0)
                {
                    MeasureUnitId = sheetOrderRowMeasureUnitId;
                }
            }
        }

        #endregion

        /// <summary>
        /// Construction runs database work: the production setter, the request setter and
        /// GetAndSetPrice each open their own context in turn, and a missing customer makes the
        /// constructor throw.
        /// </summary>
        public SheetsRequestWrapper(String customerCode, global::DynaConnect.DynapackIO.Serialization.ObjectModels.SheetOrderRow sheetOrderRow, string id) : base(true)
        {
            Id = id;
            // Must be assigned before GetAndSetPrice, which looks the customer up by this code.
            CustomerCode = customerCode;
            // Assigned before the quality ids, because the ProductionQualityId setter writes into
            // this row.
            SheetOrderRow = sheetOrderRow;
            // ProductionQualityId must be set before GetAndSetPrice, because it writes to the row
            // the price reads.
            ProductionQualityId = sheetOrderRow.ProductionQualityId;
            // Copied from the row; the setter only loads the grammages text and does not write
            // back.
            RequestQualityId = sheetOrderRow.RequestQualityId;
            // Rows start confirmed; refusal is opt-in per row.
            IsConfirmed = true;

            // Called last, so the price sees the row's production quality and the customer code
            // set above.
            GetAndSetPrice();
        }
    }
}
