/*
 * Builds the filter definitions for a list of BomItem rows: a cached set of labelled expression
 * predicates, backed by nullable id, dimension and tolerance properties that the bound
 * advanced-filter control writes into. The predicates read those properties each time they are
 * evaluated, so the base class can re-run the filter delegate passed to the constructor without
 * rebuilding the list. Search-box fields test MixedFilterString and are wired to
 * OnFilterableFieldIsActiveChanged, which switches them off according to the customised
 * installation. GetDimensionsExpression composes the dimension filters from per-group expressions
 * joined with LinqKit's And, each accepting a bom within a percentage band of the entered value.
 * CleanUpProperties resets the id and dimension properties through their setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Core.UserControls.Boms;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;

namespace ERP.Core.ViewModels.BomsViews
{
    /// <summary>
    /// Filter view model for BOM rows. MixedFilterString and NotifyPropertyChanged are used
    /// unqualified but not declared here, so they come from the
    /// BaseViewFilterViewModel&lt;BomItem&gt; hierarchy; this class supplies the concrete fields,
    /// the advanced filter control and the properties those fields read.
    /// </summary>
    public class BomsViewFilterViewModel : BaseViewFilterViewModel<BomItem>
    {
        #region Private Members

        /// <summary>
        /// Cache behind FilterableFields. It is null until the first read, then filled once;
        /// nothing in this class assigns it again.
        /// </summary>
        private List<FilterableViewField<BomItem>> _filterableFields;

        /// <summary>
        /// Cache behind AdvancedFilter. The control is created with this instance as its argument
        /// and the same control is returned on every later read.
        /// </summary>
        private UserControl _advancedFilter;

        /// <summary>
        /// Ids picked in the advanced filter. Null means no choice has been made, and each id is
        /// read by one or more predicates in FilterableFields.
        /// </summary>
        private int? _customerId;
        private int? _fefcoBoxId;
        private int? _productId;
        private int? _cutterId;
        private int? _stereoId;
        private int? _productionQualityId;
        private int? _requestQualityId;
        private int? _bomStatusId;

        /// <summary>
        /// Dimensions entered by the user, compared with the bom's measurements inside a band of
        /// plus or minus _tollerance percent. A null value leaves that dimension unfiltered.
        /// </summary>
        private int? _sheetLength;
        private int? _sheetWidth;
        private int? _toolWidth;
        private int? _toolLength;
        private int? _pieceWidth;
        private int? _pieceLength;
        /// <summary>
        /// Percentage applied to every dimension band. The Tollerance getter and setter turn null
        /// into 0, so the predicates see 0 rather than null.
        /// </summary>
        private int? _tollerance;
        private int? _externalDimension1;
        private int? _externalDimension2;
        private int? _externalDimension3;
        private int? _internalDimension1;
        private int? _internalDimension2;
        private int? _internalDimension3;
        private int? _destinationId;
        private int? _fluteDefinitionId;
        private int? _colorId;
        private int? _businessUnitId;

        /// <summary>
        /// Further ids for the category, bottle, object-type, product-line, certification,
        /// declaration and statistical-group fields; null means no choice, as above.
        /// </summary>
        private int? _productCategoryId;
        private int? _bottlesSchemaId;
        private int? _bottleQuantityId;
        private int? _objectTypeId;
        private int? _productLineId;
        private int? _certificationId;
        private int? _declarationId;
        private int? _customerStatisticalGroupId;

        /// <summary>
        /// Backing field for the lazily created flute selection whose SelectedIds the flute field
        /// reads.
        /// </summary>
        private FluteDefinitionSelectionViewModel _fluteDefinitionSelectionViewModel;

        #endregion

        #region Public Properties

        /// <summary>
        /// Overrides the base field list. Each FilterableViewField pairs an expression predicate
        /// over BomItem with a label read through App.Resources.GetByKey and two boolean flags;
        /// some entries also take a gate delegate as first argument, and some take a group name
        /// obtained with nameof on a BomItem member.
        /// </summary>
        public override List<FilterableViewField<BomItem>> FilterableFields
        {
            // Worked example for the in-predicate null test: with FefcoBoxId null the FefcoBox
            // predicate reduces to true for every row; with FefcoBoxId 7 only boms whose
            // FefcoBoxId is 7 pass. The flute predicate instead reads
            // FluteDefinitionSelectionViewModel.SelectedIds and passes every row while that
            // collection is empty.
            get
            {
                // The list is built once and cached. Predicates capture this instance's properties
                // rather than their current values, so later changes to the filter properties
                // still take effect without rebuilding the list. Installation-type checks and
                // settings, however, are read only on this first access.
                if (_filterableFields == null)
                {
                    var boxBomTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                    var boxMachineCutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                    // Unlike the properties captured by the other predicates, this setting is held
                    // in a local. Its value is therefore fixed into the out-of-production
                    // predicate when the list is built, and a later change to the setting does not
                    // reach this instance.
                    string bomOutOfProductionStatusCode = AppSettings.GetValue("ManufacturingInformations.BomOutOfProductionStatusCode");

                    // The search-box fields cover code, customer names, product descriptions,
                    // customer references and customer code, and read MixedFilterString through
                    // the property. Id fields use one of two styles: a gate delegate calling
                    // MathExtensions.IsNullOrZero plus a plain equality predicate, or a single
                    // predicate of the form (x == Id && Id != null) || Id == null. The dimensions
                    // field receives the expression from GetDimensionsExpression, called once
                    // here. ShowOnlyNotGeneric and ShowOnlyGeneric carry opposite predicates under
                    // the same IsGeneric group name.
                    _filterableFields = new List<FilterableViewField<BomItem>>
                                        {
                                            // COMMON

                                            // Filtro in MixedFilterString, non aggiornabile direttamente da UI, reattivo sulla Search box
                                            new FilterableViewField<BomItem>(() => !string.IsNullOrEmpty(MixedFilterString),
                                                                             bom => bom.BomCode.Contains(
                                                                                        MixedFilterString),
                                                                             App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                                                                             true,
                                                                             false),

                                            // Filtro in MixedFilterString, non aggiornabile direttamente da UI, reattivo sulla Search box
                                            new FilterableViewField<BomItem>(() => !string.IsNullOrEmpty(MixedFilterString),
                                                                             bom => bom.CustomerName1.Contains(
                                                                                      MixedFilterString) ||
                                                                                    bom.CustomerName2.Contains(
                                                                                      MixedFilterString) ||
                                                                                    bom.CustomerName3.Contains(
                                                                                      MixedFilterString),
                                                                             App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label"),
                                                                             true,
                                                                             false),

                                            new FilterableViewField<BomItem>(() => !string.IsNullOrEmpty(MixedFilterString),
                                                                             bom => bom.ProductDescription1.Contains(
                                                                               MixedFilterString) ||
                                                                                    bom.ProductDescription2.Contains(
                                                                                      MixedFilterString) ||
                                                                                    bom.ProductDescription3.Contains(
                                                                                      MixedFilterString),
                                                                             App.Resources.GetByKey("Entities.Bom.ProductFilter.Label"),
                                                                             true,
                                                                             false),

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(CustomerId),
                                                                             bom => bom.CustomerId == CustomerId,
                                                                             App.Resources.GetByKey("Entities.Bom.Properties.HolderCustomer.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(ProductId),
                                                                             bom => bom.ProductId == ProductId,
                                                                             App.Resources.GetByKey("Entities.Product.Properties.Product.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(BomStatusId),
                                                                             bom => bom.BomStatusId == BomStatusId,
                                                                             App.Resources.GetByKey("Entities.Bom.Properties.BomStatus.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(RequestQualityId),
                                                                             bom => bom.RequestQualityId == RequestQualityId,
                                                                             App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(ProductionQualityId),
                                                                             bom => bom.ProductionQualityId == ProductionQualityId,
                                                                             App.Resources.GetByKey("Entities.BomDetail.Properties.ProductionQuality.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(CutterId),
                                                                             bom => bom.CutterId == CutterId,
                                                                             App.Resources.GetByKey("ComboBoxes.DepositLocationTypes.Items.Cutter"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(StereoId),
                                                                             bom => bom.StereoId == StereoId,
                                                                             App.Resources.GetByKey("ComboBoxes.DepositLocationTypes.Items.Clichè"),
                                                                             false,
                                                                             true),

                                            // Filtri in AND sulle opzioni precedenti
                                            new FilterableViewField<BomItem>(bom => !bom.IsEstimateBom,
                                                                             App.Resources.GetByKey("Entities.Bom.Properties.HideEstimateBoms.Label"),
                                                                             true,
                                                                             true),

                                            // Filtro in MixedFilterString, non aggiornabile direttamente da UI, reattivo sulla Search box
                                            new FilterableViewField<BomItem>(() => !string.IsNullOrEmpty(MixedFilterString),
                                                                             bom => bom.ProductCustomerReferenceItems.Any(
                                                                                      y => y.Reference.Contains(
                                                                                             MixedFilterString)),
                                                                             App.Resources.GetByKey("Entities.Product.Properties.CustomerReference.Label"),
                                                                             true,
                                                                             false),

                                            // Filtro in MixedFilterString, non aggiornabile direttamente da UI, reattivo sulla Search box
                                            new FilterableViewField<BomItem>(() => !string.IsNullOrEmpty(MixedFilterString),
                                                                             bom => bom.CustomerCode.Contains(MixedFilterString),
                                                                             App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"),
                                                                             true,
                                                                             false),

                                            // Filtro in AND sulle opzioni precedenti, attraverso la UserControl
                                            new FilterableViewField<BomItem>(GetDimensionsExpression(),
                                                                             App.Resources.GetByKey("BomsAdvancedFilter.Bom.FinderByDimensions.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(bom => (bom.FefcoBoxId == FefcoBoxId && FefcoBoxId != null) || FefcoBoxId == null,
                                                                             App.Resources.GetByKey("Entities.BomDetail.Properties.FefcoBox.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(bom => (bom.DestinationId == DestinationId && DestinationId != null) || DestinationId == null,
                                                                             App.Resources.GetByKey("Entities.Default.Properties.Destination.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(bom => FluteDefinitionSelectionViewModel.SelectedIds.Contains(
                                                                                                            bom.ProductionQualityFluteId.Value) ||
                                                                                    FluteDefinitionSelectionViewModel.SelectedIds.Count == 0,
                                                                             App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"),
                                                                             false,
                                                                             true),

                                            // Filtri su qualità, del prodotto / della richiesta
                                            new FilterableViewField<BomItem>(bom => (bom.ProductionQualityOuterlinerId == ColorId && ColorId != null) || ColorId == null,
                                                                             App.Resources.GetByKey("Entities.PurchaseQuality.Properties.OuterlinerColor.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(bom => (bom.BusinessUnitId == BusinessUnitId &&
                                                                                     BusinessUnitId != null) || BusinessUnitId == null,
                                                                             App.Resources.GetByKey("Entities.BomDetail.Properties.BusinessUnit"),
                                                                             false,
                                                                             true,
                                                                             nameof(BomItem.BusinessUnit)),

                                            new FilterableViewField<BomItem>(bom => !bom.IsGeneric,
                                                                             App.Resources.GetByKey("Entities.Bom.Properties.ShowOnlyNotGeneric.Label"),
                                                                             true,
                                                                             false,
                                                                             nameof(BomItem.IsGeneric)),

                                            new FilterableViewField<BomItem>(bom => bom.IsGeneric,
                                                                             App.Resources.GetByKey("Entities.Bom.Properties.ShowOnlyGeneric.Label"),
                                                                             true,
                                                                             false,
                                                                             nameof(BomItem.IsGeneric)),

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(ProductCategoryId),
                                                                             bom => bom.ProductCategoryId == ProductCategoryId,
                                                                             App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"),
                                                                             false,
                                                                             true),

                                            // Filtri specifici Astucci

                                            new FilterableViewField<BomItem>(bom => (bom.ObjectTypeId == ObjectTypeId &&
                                                                                     ObjectTypeId != null) || ObjectTypeId == null,
                                                                             App.Resources.GetByKey("Entities.ToolDetails.Properties.ObjectType.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(bom => (bom.BottleQuantityId == BottleQuantityId &&
                                                                                     BottleQuantityId != null) || BottleQuantityId == null,
                                                                             App.Resources.GetByKey("Entities.ToolDetails.Properties.BottleCapacity.Label"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(bom => (bom.BottlesSchemaId == BottlesSchemaId &&
                                                                                     BottlesSchemaId != null) || BottlesSchemaId == null,
                                                                             App.Resources.GetByKey("Entities.ToolDetails.Properties.BottlesSchema.Label"),
                                                                             false,
                                                                             true),

                                            // Filtri Certificazioni (prodotto)
                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(ProductLineId),
                                                                             bom => bom.ProductLineId == ProductLineId,
                                                                             App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductLines.Text"),
                                                                             false,
                                                                             true),

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(CertificationId),
                                                                             bom => bom.CertificationId == CertificationId,
                                                                             App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"),
                                                                             false,
                                                                             true),

                                            // Filtri Ulteriori
                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(DeclarationId),
                                                                             bom => bom.DeclarationId == DeclarationId,
                                                                             App.Resources.GetByKey("EntityTypes.Declaration.Label"),
                                                                             false,
                                                                             true),

                                            // Filtri Customizzazioni Particolari

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(CustomerStatisticalGroupId),
                                                                             bom => bom.CustomerStatisticalGroupId != null &&
                                                                                    bom.CustomerStatisticalGroupId ==
                                                                                    CustomerStatisticalGroupId,
                                                                             App.Resources.GetByKey("Views.MainWindow.Menu.Items.CustomersStatisticalGroups.Text"),
                                                                             false,
                                                                             true),

                                            // Filtro Cliente come Cliente di Riferimento

                                            new FilterableViewField<BomItem>(() => !MathExtensions.IsNullOrZero(CustomerId),
                                                                             bom => bom.ProductCustomerReferenceItems.Any(y => y.CustomerId == CustomerId),
                                                                             App.Resources.GetByKey("Entities.Bom.Properties.ReferredCustomer.Label"),
                                                                             false,
                                                                             true)
                                        };

                    if (InstallationUtils.IsIntegratedFactory())
                    {
                        // The BOX, SHEET, BAG and ROLL fields all share the BomType group name, so
                        // they are grouped as alternatives over the bom type.
                        _filterableFields.Add(new FilterableViewField<BomItem>(bom => bom.Type == (int) BomType.BOX,
                                                                               App.Resources.GetByKey("Entities.Bom.Properties.ShowBoxBoms.Label"),
                                                                               true,
                                                                               false,
                                                                               nameof(BomItem.BomType)));

                        // This is the only place a sheet-type field is added. The bags branch
                        // below also tests IsSheetsFactory, but it adds only the bag field.
                        _filterableFields.Add(new FilterableViewField<BomItem>(bom => bom.Type == (int)BomType.SHEET,
                                                                               App.Resources.GetByKey("Entities.Bom.Properties.ShowSheetsBoms.Label"),
                                                                               false,
                                                                               false,
                                                                               nameof(BomItem.BomType)));
                    }

                    if (InstallationUtils.IsBagsFactory())
                    {
                        // The bag filter is added only when a bags installation is also at least
                        // one of the listed other types.
                        if (InstallationUtils.IsBoxFactory() ||
                            InstallationUtils.IsIntegratedFactory() ||
                            InstallationUtils.IsSheetsFactory() ||
                            InstallationUtils.IsFoldingCartonFactory())
                        {
                            // Type is compared with the enum cast to int, so BomItem.Type holds
                            // the numeric BomType value. The group name matches the box, sheet and
                            // roll fields.
                            _filterableFields.Add(new FilterableViewField<BomItem>(bom => bom.Type == (int) BomType.BAG,
                                                                                   App.Resources.GetByKey("Entities.Bom.Properties.ShowBagBoms.Label"),
                                                                                   true,
                                                                                   false,
                                                                                   nameof(BomItem.BomType)));
                        }
                    }

                    if (InstallationUtils.IsRollsFactory())
                    {
                        // Unlike the bag field, the roll field depends only on IsRollsFactory and
                        // needs no other installation type.
                        _filterableFields.Add(new FilterableViewField<BomItem>(bom => bom.Type ==
                                                                                      (int) BomType.ROLL,
                                                                               App.Resources.GetByKey("Entities.Bom.Properties.ShowRollCutBoms.Label"),
                                                                               true,
                                                                               false,
                                                                               nameof(BomItem.BomType)));
                    }

                    // Customizzazioni Particolari Cliente

                    // Nascondere le Distinte di Lavorazione fuori produzione
                    if (!string.IsNullOrEmpty(bomOutOfProductionStatusCode))
                    {
                        // Boms with a null status code are excluded as well, not only those
                        // carrying the configured out-of-production code. The field is added only
                        // when that code is configured.
                        _filterableFields.Add(new FilterableViewField<BomItem>(bom => bom.BomStatusCode != bomOutOfProductionStatusCode && bom.BomStatusCode != null,
                                                                               App.Resources.GetByKey("Entities.Bom.Properties.HideOutOfProductionBoms.Label"),
                                                                               false,
                                                                               true));
                    }

                    // Only the fields whose predicate text mentions MixedFilterString get the
                    // change callback. This depends on the expression's ToString output containing
                    // the captured property name, so renaming MixedFilterString or reading it
                    // through a local variable silently drops a field from this set.
                    _filterableFields.Where(x => x.Predicate.ToString().Contains(nameof(MixedFilterString))).ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldIsActiveChanged);
                }

                // Every call returns the same list instance, so changes a caller makes to it, such
                // as IsActive flags, are seen by every later reader, including
                // OnFilterableFieldIsActiveChanged.
                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            // The advanced filter control is created on first access and bound to this view model,
            // so its inputs write straight into the dimension and id properties used by the
            // predicates.
            get { return _advancedFilter ?? (_advancedFilter = new BomsViewAdvancedFilter(this)); }
        }

        /// <summary>
        /// Every setter in this region stores the value and raises NotifyPropertyChanged
        /// unconditionally, even when the value is unchanged; none of them calls the filter
        /// delegate directly. CustomerId is read by two fields: the holder-customer equality and
        /// the referred-customer test over ProductCustomerReferenceItems.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// Null accepts every bom. Any other value, zero included, must equal bom.FefcoBoxId,
        /// because this field tests null inside its predicate and has no gate delegate.
        /// </summary>
        public int? FefcoBoxId
        {
            get => _fefcoBoxId;
            set
            {
                _fefcoBoxId = value;
                NotifyPropertyChanged(nameof(FefcoBoxId));
            }
        }

        /// <summary>
        /// Used by the product field through its IsNullOrZero gate; the predicate itself is a plain
        /// comparison with bom.ProductId.
        /// </summary>
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        /// <summary>
        /// Compared with bom.CutterId. The field's label comes from the Cutter item of the
        /// DepositLocationTypes resources.
        /// </summary>
        public int? CutterId
        {
            get => _cutterId;
            set
            {
                _cutterId = value;
                NotifyPropertyChanged(nameof(CutterId));
            }
        }

        /// <summary>
        /// Compared with bom.StereoId. The field's label comes from the Clichè item of the same
        /// resource group as the cutter.
        /// </summary>
        public int? StereoId
        {
            get => _stereoId;
            set
            {
                _stereoId = value;
                NotifyPropertyChanged(nameof(StereoId));
            }
        }

        /// <summary>
        /// Matched against bom.ProductionQualityId. It is separate from RequestQualityId, so the
        /// two qualities can be filtered independently.
        /// </summary>
        public int? ProductionQualityId
        {
            get => _productionQualityId;
            set
            {
                _productionQualityId = value;
                NotifyPropertyChanged(nameof(ProductionQualityId));
            }
        }

        /// <summary>
        /// Matched against bom.RequestQualityId through its own gated field.
        /// </summary>
        public int? RequestQualityId
        {
            get => _requestQualityId;
            set
            {
                _requestQualityId = value;
                NotifyPropertyChanged(nameof(RequestQualityId));
            }
        }

        /// <summary>
        /// Matches the status by id. This is independent of the status-code exclusion that is added
        /// only when the out-of-production setting is present.
        /// </summary>
        public int? BomStatusId
        {
            get => _bomStatusId;
            set
            {
                _bomStatusId = value;
                NotifyPropertyChanged(nameof(BomStatusId));
            }
        }

        /// <summary>
        /// Compared with bom.SheetLength in _getSheetDimensionsExpression; null leaves sheet
        /// lengths unfiltered.
        /// </summary>
        public int? SheetLength
        {
            get => _sheetLength;
            set
            {
                _sheetLength = value;
                NotifyPropertyChanged(nameof(SheetLength));
            }
        }

        /// <summary>
        /// Compared with bom.SheetWidth in the same sheet expression as SheetLength.
        /// </summary>
        public int? SheetWidth
        {
            get => _sheetWidth;
            set
            {
                _sheetWidth = value;
                NotifyPropertyChanged(nameof(SheetWidth));
            }
        }

        /// <summary>
        /// Compared with bom.ToolWidth in _getToolDimensionsExpression; null disables the width
        /// check only.
        /// </summary>
        public int? ToolWidth
        {
            get => _toolWidth;
            set
            {
                _toolWidth = value;
                NotifyPropertyChanged(nameof(ToolWidth));
            }
        }

        /// <summary>
        /// Compared with bom.ToolLength in the same tool expression.
        /// </summary>
        public int? ToolLength
        {
            get => _toolLength;
            set
            {
                _toolLength = value;
                NotifyPropertyChanged(nameof(ToolLength));
            }
        }

        /// <summary>
        /// Compared with bom.PieceWidth in _getPieceDimensionsExpression.
        /// </summary>
        public int? PieceWidth
        {
            get => _pieceWidth;
            set
            {
                _pieceWidth = value;
                NotifyPropertyChanged(nameof(PieceWidth));
            }
        }

        /// <summary>
        /// Compared with bom.PieceLength in the same piece expression.
        /// </summary>
        public int? PieceLength
        {
            get => _pieceLength;
            set
            {
                _pieceLength = value;
                NotifyPropertyChanged(nameof(PieceLength));
            }
        }

        /// <summary>
        /// A percentage of each entered dimension, applied equally below and above it. For example,
        /// a value of 10 with SheetWidth 500 accepts sheet widths from 450 to 550 inclusive.
        /// </summary>
        public int? Tollerance
        {
            // The getter never returns null: a missing value becomes 0 here, so the tolerance
            // arithmetic in the dimension predicates always has a number to use.
            get
            {
                if (!_tollerance.HasValue)
                {
                    // This write stores the default without raising NotifyPropertyChanged.
                    _tollerance = 0;
                }

                return _tollerance;
            }
            set
            {
                // Setting null stores 0, which means no tolerance. CleanUpProperties relies on
                // this to reset the value to an exact-match band.
                _tollerance = !value.HasValue ? 0 : value;

                NotifyPropertyChanged(nameof(Tollerance));
            }
        }

        /// <summary>
        /// Matched against bom.BoxWidth in _getExternalDimensionsExpression.
        /// </summary>
        public int? ExternalDimension1
        {
            get => _externalDimension1;
            set
            {
                _externalDimension1 = value;
                NotifyPropertyChanged(nameof(ExternalDimension1));
            }
        }

        /// <summary>
        /// Matched against bom.BoxLength in the external expression.
        /// </summary>
        public int? ExternalDimension2
        {
            get => _externalDimension2;
            set
            {
                _externalDimension2 = value;
                NotifyPropertyChanged(nameof(ExternalDimension2));
            }
        }

        /// <summary>
        /// Matched against bom.BoxHeight in the external expression.
        /// </summary>
        public int? ExternalDimension3
        {
            get => _externalDimension3;
            set
            {
                _externalDimension3 = value;
                NotifyPropertyChanged(nameof(ExternalDimension3));
            }
        }

        /// <summary>
        /// Matched against bom.BoxInternalWidth in _getInternalDimensionsExpression.
        /// </summary>
        public int? InternalDimension1
        {
            get => _internalDimension1;
            set
            {
                _internalDimension1 = value;
                NotifyPropertyChanged(nameof(InternalDimension1));
            }
        }

        /// <summary>
        /// Matched against bom.BoxInternalLength in the internal expression.
        /// </summary>
        public int? InternalDimension2
        {
            get => _internalDimension2;
            set
            {
                _internalDimension2 = value;
                NotifyPropertyChanged(nameof(InternalDimension2));
            }
        }

        /// <summary>
        /// Matched against bom.BoxInternalHeight in the internal expression.
        /// </summary>
        public int? InternalDimension3
        {
            get => _internalDimension3;
            set
            {
                _internalDimension3 = value;
                NotifyPropertyChanged(nameof(InternalDimension3));
            }
        }

        /// <summary>
        /// Read by the destination field, which tests null inside its predicate, so null accepts
        /// every bom.
        /// </summary>
        public int? DestinationId
        {
            get => _destinationId;
            set
            {
                _destinationId = value;
                NotifyPropertyChanged(nameof(DestinationId));
            }
        }

        public int? FluteDefinitionId
        {
            get => _fluteDefinitionId;
            set
            {
                _fluteDefinitionId = value;
                NotifyPropertyChanged(nameof(FluteDefinitionId));
            }
        }

        /// <summary>
        /// Compared with bom.ProductionQualityOuterlinerId, so the colour filter applies to the
        /// production quality's outer liner.
        /// </summary>
        public int? ColorId
        {
            get => _colorId;
            set
            {
                _colorId = value;
                NotifyPropertyChanged(nameof(ColorId));
            }
        }

        /// <summary>
        /// This id field also passes a group name, nameof(BomItem.BusinessUnit), to its
        /// FilterableViewField. Null accepts every bom.
        /// </summary>
        public int? BusinessUnitId
        {
            get => _businessUnitId;
            set
            {
                _businessUnitId = value;
                NotifyPropertyChanged(nameof(BusinessUnitId));
            }
        }

        /// <summary>
        /// Read through the IsNullOrZero gate of the category field, whose label is the
        /// commodity-category resource.
        /// </summary>
        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        /// <summary>
        /// Null-tolerant like the other folding-carton fields: null accepts every bom, and any
        /// other value must equal bom.BottlesSchemaId.
        /// </summary>
        public int? BottlesSchemaId
        {
            get => _bottlesSchemaId;
            set
            {
                _bottlesSchemaId = value;
                NotifyPropertyChanged(nameof(BottlesSchemaId));
            }
        }

        /// <summary>
        /// Compared with bom.BottleQuantityId; null accepts every bom.
        /// </summary>
        public int? BottleQuantityId
        {
            get => _bottleQuantityId;
            set
            {
                _bottleQuantityId = value;
                NotifyPropertyChanged(nameof(BottleQuantityId));
            }
        }

        /// <summary>
        /// Compared with bom.ObjectTypeId; null accepts every bom.
        /// </summary>
        public int? ObjectTypeId
        {
            get => _objectTypeId;
            set
            {
                _objectTypeId = value;
                NotifyPropertyChanged(nameof(ObjectTypeId));
            }
        }

        /// <summary>
        /// Read through the IsNullOrZero gate of the product-line field.
        /// </summary>
        public int? ProductLineId
        {
            get => _productLineId;
            set
            {
                _productLineId = value;
                NotifyPropertyChanged(nameof(ProductLineId));
            }
        }

        /// <summary>
        /// Read through the IsNullOrZero gate of the certification field.
        /// </summary>
        public int? CertificationId
        {
            get => _certificationId;
            set
            {
                _certificationId = value;
                NotifyPropertyChanged(nameof(CertificationId));
            }
        }

        /// <summary>
        /// Read through the IsNullOrZero gate of the declaration field.
        /// </summary>
        public int? DeclarationId
        {
            get => _declarationId;
            set
            {
                _declarationId = value;
                NotifyPropertyChanged(nameof(DeclarationId));
            }
        }

        /// <summary>
        /// Its predicate also requires bom.CustomerStatisticalGroupId to be non-null before
        /// comparing, so boms without a group never match once a group is chosen.
        /// </summary>
        public int? CustomerStatisticalGroupId
        {
            get => _customerStatisticalGroupId;
            set
            {
                _customerStatisticalGroupId = value;
                NotifyPropertyChanged(nameof(CustomerStatisticalGroupId));
            }
        }

        /// <summary>
        /// Source of SelectedIds for the flute field; an empty selection lets every bom through.
        /// </summary>
        public FluteDefinitionSelectionViewModel FluteDefinitionSelectionViewModel
        {
            get
            {
                // Created on first access; the flute predicate reads its SelectedIds on every
                // evaluation, so the same instance must be kept for the whole lifetime of this
                // view model.
                if (_fluteDefinitionSelectionViewModel == null)
                {
                    // The title comes from the generated Properties.Resources class, unlike the
                    // field labels, which are fetched with App.Resources.GetByKey.
                    _fluteDefinitionSelectionViewModel = new FluteDefinitionSelectionViewModel(Properties.Resources.Views_MainWindow_Menu_Items_FluteDefinitions_Text);
                }

                return _fluteDefinitionSelectionViewModel;
            }
        }

        #endregion

        /// <summary>
        /// The filter delegate is passed to the base class, which is expected to run it to refresh
        /// the list.
        /// </summary>
        public BomsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        #region Filtering

        /// <summary>
        /// Method called on FilterableField IsActive changed bool, this method is called from filterable fields with code logic of Mutual Exclusion selective filters
        /// </summary>
        /// <param name="displayName"></param>
        public override void OnFilterableFieldIsActiveChanged(string displayName)
        {
            // This customised installation keeps the search-box fields independent of one another:
            // nothing is switched off.
            if (CustomizedCode.IsDallavik())
            {
                // Returning here leaves every field's IsActive as it is, including the field whose
                // change raised this call.
                return;
            }

            // Checked only when the first customised check is false, so at most one of the two
            // customised branches runs.
            if (CustomizedCode.IsRalvoro())
            {
               // The labels are looked up again at call time rather than stored, so the comparison
               // uses whatever strings GetByKey returns now.
               var code = App.Resources.GetByKey("Entities.Default.Properties.Code.Label");
               var description = App.Resources.GetByKey("Entities.Bom.ProductFilter.Label");

                // In this customised installation the code and product fields, matched by display
                // name, stay active alongside the others; every other search-box field is switched
                // off. The names are compared as localised resource strings, so they must be read
                // with the same keys used when the fields were built.
                FilterableFields.Where(x => x.Predicate.ToString().Contains(nameof(MixedFilterString)) &&
                                            x.FieldDisplayName != code &&
                                            x.FieldDisplayName != description).ToList().ForEach(x => x.IsActive = false);

                // Without this return, the general rule below would also switch off the code and
                // product fields.
                return;
            }

            // Switches off every search-box field whenever one of them changes, so the search text
            // is matched against a single field at a time. The callback is attached only to these
            // fields (see FilterableFields), so other filters are not affected.
            FilterableFields.Where(x => x.Predicate.ToString().Contains(nameof(MixedFilterString))).ToList().ForEach(x => x.IsActive = false);
        }

        /// <summary>
        /// Left empty. The field list, the advanced control and the flute selection are each
        /// created lazily by their getters instead.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        /// <summary>
        /// Dimension, id and Tollerance values are cleared here, while the flute selection view
        /// model is left as it is.
        /// </summary>
        public override void CleanUpProperties()
        {
            // The base reset runs first; the properties below are then set through their setters
            // so that bound controls receive change notifications.
            base.CleanUpProperties();

            // Each assignment goes through its setter and raises its own change notification, so
            // bound controls update one property at a time.
            CustomerId = default(int?);
            ProductId = default(int?);
            FefcoBoxId = default(int?);
            CutterId = default(int?);
            StereoId = default(int?);
            ProductionQualityId = default(int?);
            RequestQualityId = default(int?);
            BomStatusId = default(int?);

            // With every dimension null, each band predicate short-circuits to true, so the
            // dimensions field accepts every row whatever Tollerance holds.
            SheetLength = default(int?);
            SheetWidth = default(int?);
            ToolWidth = default(int?);
            ToolLength = default(int?);
            ExternalDimension1 = default(int?);
            ExternalDimension2 = default(int?);
            ExternalDimension3 = default(int?);
            InternalDimension1 = default(int?);
            InternalDimension2 = default(int?);
            InternalDimension3 = default(int?);
            PieceWidth = default(int?);
            PieceLength = default(int?);
            // The setter turns null into 0, so after a reset the tolerance is 0, not null.
            Tollerance = default(int?);

            // Null restores the destination, colour and business-unit fields to their accept-all
            // state.
            DestinationId = default(int?);
            FluteDefinitionId = default(int?);
            ColorId = default(int?);
            BusinessUnitId = default(int?);
            CustomerStatisticalGroupId = default(int?);

            // Resetting to null disables the category, folding-carton, product-line, certification
            // and declaration filters.
            ProductCategoryId = default(int?);
            BottlesSchemaId = default(int?);
            BottleQuantityId = default(int?);
            ObjectTypeId = default(int?);
            ProductLineId = default(int?);
            CertificationId = default(int?);
            DeclarationId = default(int?);
        }

        #region Private Members

        /// <summary>
        /// Called once while FilterableFields is built. The returned expression keeps references to
        /// this instance's properties, so later edits of the dimensions or Tollerance change its
        /// result without this method being called again.
        /// </summary>
        public Expression<Func<BomItem, bool>> GetDimensionsExpression()
        {
            // Seeding with an always-true predicate lets each group be joined with LinqKit's And
            // even when every dimension is null, in which case the whole expression accepts every
            // row.
            Expression<Func<BomItem, bool>> predicate = x => true;

            // All five groups are combined with AND, so a bom must fall inside the tolerance band
            // for every dimension that has been filled in.
            return predicate.And(_getSheetDimensionsExpression())
                            .And(_getToolDimensionsExpression())
                            .And(_getPieceDimensionsExpression())
                            .And(_getInternalDimensionsExpression())
                            .And(_getExternalDimensionsExpression());
        }

        /// <summary>
        /// Width and length of the sheet, each optional. Worked example: SheetWidth 1000 and
        /// Tollerance 5 give 1000 * 5 / 100 = 50, so widths from 950 to 1050 inclusive pass.
        /// </summary>
        private Expression<Func<BomItem, bool>> _getSheetDimensionsExpression()
        {
            // Sheet dimension filter
            var sheetWidthPredicate = (Expression<Func<BomItem, bool>>) (bom => SheetWidth == null || (bom.SheetWidth >= SheetWidth - SheetWidth * Tollerance / 100 && bom.SheetWidth <= SheetWidth + SheetWidth * Tollerance / 100));

            // The arithmetic is on int values, so the division truncates. SheetLength 30 and
            // Tollerance 5 give 150 / 100 = 1, a band of 29 to 31; with Tollerance 0 only exactly
            // 30 passes.
            var sheetLenghtPredicate = (Expression<Func<BomItem, bool>>) (bom => SheetLength == null || (bom.SheetLength >= SheetLength - SheetLength * Tollerance / 100 && bom.SheetLength <= SheetLength + SheetLength * Tollerance / 100));

            // Joined with LinqKit's And, so both sheet conditions must hold; each is already true
            // when its own entered value is null.
            return sheetWidthPredicate.And(sheetLenghtPredicate);
        }

        /// <summary>
        /// Tool dimensions follow the same band rule as the sheet, compared with bom.ToolWidth and
        /// bom.ToolLength.
        /// </summary>
        private Expression<Func<BomItem, bool>> _getToolDimensionsExpression()
        {
            // Tool dimension filter
            var toolWidthPredicate = (Expression<Func<BomItem, bool>>) (bom => ToolWidth == null || (bom.ToolWidth >= ToolWidth - ToolWidth * Tollerance / 100 && bom.ToolWidth <= ToolWidth + ToolWidth * Tollerance / 100));

            // Worked example: ToolLength 250 and Tollerance 2 give 500 / 100 = 5, so lengths from
            // 245 to 255 inclusive pass.
            var toolLenghtPredicate = (Expression<Func<BomItem, bool>>) (bom => ToolLength == null || (bom.ToolLength >= ToolLength - ToolLength * Tollerance / 100 && bom.ToolLength <= ToolLength + ToolLength * Tollerance / 100));

            // Both tool conditions must hold; a null tool width or length drops only its own
            // check.
            return toolWidthPredicate.And(toolLenghtPredicate);
        }

        /// <summary>
        /// Piece dimensions use the same band rule against bom.PieceWidth and bom.PieceLength.
        /// </summary>
        private Expression<Func<BomItem, bool>> _getPieceDimensionsExpression()
        {
            // Piece dimension filter
            var pieceWidthPredicate = (Expression<Func<BomItem, bool>>) (bom => PieceWidth == null || (bom.PieceWidth >= PieceWidth - PieceWidth * Tollerance / 100 && bom.PieceWidth <= PieceWidth + PieceWidth * Tollerance / 100));

            // Worked example with truncation: PieceLength 99 and Tollerance 10 give 990 / 100 = 9,
            // so lengths from 90 to 108 pass rather than a band of 9.9.
            var pieceLenghtPredicate = (Expression<Func<BomItem, bool>>) (bom => PieceLength == null || (bom.PieceLength >= PieceLength - PieceLength * Tollerance / 100 && bom.PieceLength <= PieceLength + PieceLength * Tollerance / 100));

            // Both piece conditions must hold; each is true on its own when its value is null.
            return pieceWidthPredicate.And(pieceLenghtPredicate);
        }

        /// <summary>
        /// Internal box measurements; each of the three numbered values can be left null
        /// independently.
        /// </summary>
        private Expression<Func<BomItem, bool>> _getInternalDimensionsExpression()
        {
            // Internal dimension filter
            var internalDimension1Predicate = (Expression<Func<BomItem, bool>>) (bom => InternalDimension1 == null || (bom.BoxInternalWidth >= InternalDimension1 - InternalDimension1 * Tollerance / 100 && bom.BoxInternalWidth <= InternalDimension1 + InternalDimension1 * Tollerance / 100));

            // The numbered internal dimensions map to width (1), length (2) and height (3).
            var internalDimension2Predicate = (Expression<Func<BomItem, bool>>) (bom => InternalDimension2 == null || (bom.BoxInternalLength >= InternalDimension2 - InternalDimension2 * Tollerance / 100 && bom.BoxInternalLength <= InternalDimension2 + InternalDimension2 * Tollerance / 100));

            // Worked example: InternalDimension3 200 and Tollerance 3 give 600 / 100 = 6, so
            // internal heights from 194 to 206 inclusive pass.
            var internalDimension3Predicate = (Expression<Func<BomItem, bool>>) (bom => InternalDimension3 == null || (bom.BoxInternalHeight >= InternalDimension3 - InternalDimension3 * Tollerance / 100 && bom.BoxInternalHeight <= InternalDimension3 + InternalDimension3 * Tollerance / 100));

            // All three internal conditions are chained with And, so a bom must satisfy each
            // entered internal measurement.
            return internalDimension1Predicate.And(internalDimension2Predicate).And(internalDimension3Predicate);
        }

        /// <summary>
        /// External box measurements, filtered with the same percentage band as the internal ones.
        /// </summary>
        private Expression<Func<BomItem, bool>> _getExternalDimensionsExpression()
        {
            // External dimension filter
            var externalDimension1Predicate = (Expression<Func<BomItem, bool>>) (bom => ExternalDimension1 == null || (bom.BoxWidth >= ExternalDimension1 - ExternalDimension1 * Tollerance / 100 && bom.BoxWidth <= ExternalDimension1 + ExternalDimension1 * Tollerance / 100));

            // The numbered external dimensions map to the external width (1), length (2) and
            // height (3).
            var externalDimension2Predicate = (Expression<Func<BomItem, bool>>) (bom => ExternalDimension2 == null || (bom.BoxLength >= ExternalDimension2 - ExternalDimension2 * Tollerance / 100 && bom.BoxLength <= ExternalDimension2 + ExternalDimension2 * Tollerance / 100));

            // Worked example: ExternalDimension3 400 and Tollerance 0 give a band of zero width,
            // so only boxes exactly 400 high pass.
            var externalDimension3Predicate = (Expression<Func<BomItem, bool>>) (bom => ExternalDimension3 == null || (bom.BoxHeight >= ExternalDimension3 - ExternalDimension3 * Tollerance / 100 && bom.BoxHeight <= ExternalDimension3 + ExternalDimension3 * Tollerance / 100));

            // All three external conditions are chained with And; null entries contribute true and
            // do not narrow the result.
            return externalDimension1Predicate.And(externalDimension2Predicate).And(externalDimension3Predicate);
        }

        #endregion

        #endregion
    }
}
