/*
 * Filters pallet view items for the quality-control screen. A lazily built, cached list of
 * filterable fields mixes a free-text search over SSCC, external reference and inbound document
 * number with advanced filters keyed on nullable ids, plus stock and deposit toggles. The id
 * properties hold the advanced filter values, and each setter raises a property change; the
 * advanced filter control is constructed with this view model. The three stock and deposit toggles
 * share one handler that clears conflicting toggles by list index, so the field order and those
 * index values must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.PalletsQualityControls;
using ERP.Database.Views;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.Pallets;

public class PalletsQualityControlsViewFilterViewModel : BaseViewFilterViewModel<PalletItem>
{
    /// <summary>
    /// Null until the getter first runs; after that it holds the same list instance for the life of
    /// the view model.
    /// </summary>
    private List<FilterableViewField<PalletItem>> _filterableFields;
    private UserControl _advancedFilter;
    /// <summary>
    /// Each nullable id means "no restriction" while null, because every id predicate in the field
    /// list starts with a null check that passes all pallets.
    /// </summary>
    private int? _customerId;
    private int? _supplierId;
    private int? _productGroupId;
    private int? _productId;
    private int? _inStockId;
    private int? _paperTypeId;
    private int? _cQControlId;
    private int? _inboundProductTransactionRowId;

    public override List<FilterableViewField<PalletItem>> FilterableFields
    {
        get
        {
            // Built once and cached, so the IsActive state chosen by the user survives repeated
            // reads. The order of the list is relied on by the index-based handler below.
            if (_filterableFields is null)
            {
                var producingCustomerTypesYesId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");
                var producingCustomerTypesNoId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:No");

                // The first three fields take an extra condition that lets them apply only when
                // the mixed search text is non-empty. The remaining fields take a predicate alone.
                // For example, CustomerId null passes every pallet, while CustomerId 5 passes a
                // pallet whose inbound, outbound or production customer id is 5. The supplier
                // field checks only the inbound and outbound supplier. By default SSCC, document
                // number, inbound row, quality control and in stock start active.
                _filterableFields = new List<FilterableViewField<PalletItem>>
                {
                    new(() => !string.IsNullOrEmpty(MixedFilterString), pallet => pallet.Sscc.Contains(MixedFilterString), fieldDisplayName: App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label"), isActive: true),
                    new(() => !string.IsNullOrEmpty(MixedFilterString), pallet => pallet.ExternalReference.ToString().Contains(MixedFilterString), fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                    new(() => !string.IsNullOrEmpty(MixedFilterString), pallet => pallet.InboundDocumentNumber.Contains(MixedFilterString), fieldDisplayName: App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), isActive: true),
                    new(pallet => InboundProductTransactionRowId == null ||
                                  (InboundProductTransactionRowId != null &&
                                   pallet.InboundProductTransactionRowId == InboundProductTransactionRowId), fieldDisplayName: App.Resources.GetByKey("Entities.Pallet.Properties.InboundProductTransactionRow.Label"), isActive: true, isAdvanced: true),
                    new(pallet => SupplierId == null || pallet.InboundSupplierId == SupplierId || pallet.OutboundSupplierId == SupplierId, fieldDisplayName: App.Resources.GetByKey("Views.MainWindow.Menu.Items.Suppliers.Text"), isActive: false, isAdvanced: true),
                    new(pallet => CustomerId == null ||
                                  (pallet.InboundCustomerId == CustomerId || pallet.OutboundCustomerId == CustomerId || pallet.ProductionCustomerId == CustomerId), fieldDisplayName: App.Resources.GetByKey("Views.MainWindow.Menu.Items.Customers.Text"), isActive: false, isAdvanced: true),
                    new(pallet => CQControlId == null ||
                                  (CQControlId != null &&
                                   pallet.CQControlId == CQControlId), fieldDisplayName: App.Resources.GetByKey("Entities.Pallet.Properties.QualityControl.Label"), isActive: true, isAdvanced: true),
                    new(pallet => ProductGroupId == null ||
                                  (ProductGroupId != null &&
                                   pallet.ProductGroupId == ProductGroupId), fieldDisplayName: App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductGroups.Text"), isActive: false, isAdvanced: true),
                    new(pallet => ProductId == null ||
                                  (ProductId != null &&
                                   pallet.ProductId == ProductId), fieldDisplayName: App.Resources.GetByKey("Views.MainWindow.Menu.Items.Products.Text"), isActive: false, isAdvanced: true),
                    new(pallet => PaperTypeId == null ||
                                  (PaperTypeId != null &&
                                   pallet.PaperTypeId == PaperTypeId), fieldDisplayName: App.Resources.GetByKey("Views.MainWindow.Menu.Items.PaperTypes.Text"), isActive: false, isAdvanced: true),
                    new(pallet => !pallet.HasBeenDownloaded, fieldDisplayName: App.Resources.GetByKey("Entities.Pallet.Properties.InStock.Label"), isActive: true, isAdvanced: true),
                    new(pallet => pallet.HasBeenDownloaded, fieldDisplayName: App.Resources.GetByKey("Entities.Pallet.Properties.NotInStock.Label"), isActive: false, isAdvanced: true),
                    new(pallet => pallet.IsInTemporaryDeposit, fieldDisplayName: App.Resources.GetByKey("PalletsQualityControlsViewFilter.IsInTemporaryDeposit.Text"), isActive: false, isAdvanced: true),
                };

                // Only these three fields get the exclusivity handler; they are matched by
                // localized display name, so the resource texts must stay distinct from every
                // other field's label.
                _filterableFields.Where(x => x.FieldDisplayName == App.Resources.GetByKey("PalletsQualityControlsViewFilter.IsInTemporaryDeposit.Text")
                                             || x.FieldDisplayName == App.Resources.GetByKey("Entities.Pallet.Properties.InStock.Label")
                                             || x.FieldDisplayName == App.Resources.GetByKey("Entities.Pallet.Properties.NotInStock.Label"))
                    .ToList().ForEach(x => x.OnIsActiveChanged = OnFilterableFieldHasBeenDownloadedIsActiveChanged);
            }

            // Each read returns the cached list, so the handler's index lookups and callers see
            // the same field objects.
            return _filterableFields;
        }
    }

    /// <summary>
    /// Receives the display name of the field whose IsActive changed and compares it with the
    /// current resource texts to decide which other toggles to clear. It reads the fields through
    /// the property, so it works on the cached list.
    /// </summary>
    private void OnFilterableFieldHasBeenDownloadedIsActiveChanged(string displayName)
    {
        if (displayName == App.Resources.GetByKey("PalletsQualityControlsViewFilter.IsInTemporaryDeposit.Text")
            || displayName == App.Resources.GetByKey("Entities.Pallet.Properties.InStock.Label"))
        {
            // The stock and deposit filters exclude each other by list position: index 10 is in
            // stock, 11 is not in stock, 12 is temporary deposit. Turning on in stock or temporary
            // deposit clears not in stock.
            if (FilterableFields[11].IsActive) FilterableFields[11].IsActive = false;
        }

        if (displayName == App.Resources.GetByKey("Entities.Pallet.Properties.NotInStock.Label"))
        {
            // Turning on not in stock clears both in stock and temporary deposit, since a pallet
            // that has been downloaded cannot match either.
            if (FilterableFields[10].IsActive)
            {
                FilterableFields[10].IsActive = false;
                FilterableFields[12].IsActive = false;
            }
        }
    }

    /// <summary>
    /// The type of the returned control is fixed here, and the control receives this instance so it
    /// works on the same id properties and field list.
    /// </summary>
    public override UserControl AdvancedFilter
    {
        get
        {
            // Created lazily on first access and then reused, so the control keeps its state
            // between openings.
            _advancedFilter ??= new PalletsQualityControlsViewAdvancedFilter(this);

            return _advancedFilter;
        }
    }

    /// <summary>
    /// The filter action is passed to the base class and is not invoked here.
    /// </summary>
    public PalletsQualityControlsViewFilterViewModel(Func<Task> filterAction) : base(filterAction)
    {
        // The quality-control filter starts preset, so the view first opens on pallets with that
        // control state rather than on all pallets.
        CQControlId = PalletModel.ToCheckCQControlId;
    }

    /// <summary>
    /// Each setter stores the value and notifies even when the value is unchanged. It does not
    /// clear or toggle any filterable field, so an id set here applies only while its field is
    /// active.
    /// </summary>
    public int? CustomerId
    {
        get => _customerId;
        set
        {
            _customerId = value;
            NotifyPropertyChanged();
        }
    }

    public int? SupplierId
    {
        get => _supplierId;
        set
        {
            _supplierId = value;
            NotifyPropertyChanged();
        }
    }

    public int? ProductGroupId
    {
        get => _productGroupId;
        set
        {
            _productGroupId = value;
            NotifyPropertyChanged();
        }
    }

    public int? ProductId
    {
        get => _productId;
        set
        {
            _productId = value;
            NotifyPropertyChanged();
        }
    }

    public int? InStockId
    {
        get => _inStockId;
        set
        {
            _inStockId = value;
            NotifyPropertyChanged();
        }
    }

    public int? PaperTypeId
    {
        get => _paperTypeId;
        set
        {
            _paperTypeId = value;
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Set in the constructor to the preset quality-control id. Its field is active by default, so
    /// the preset applies from the start.
    /// </summary>
    public int? CQControlId
    {
        get => _cQControlId;
        set
        {
            _cQControlId = value;
            NotifyPropertyChanged();
        }
    }
    /// <summary>
    /// Matched against the pallet's inbound transaction row id. Its field is active by default, so
    /// a non-null value narrows the list immediately.
    /// </summary>
    public int? InboundProductTransactionRowId
    {
        get => _inboundProductTransactionRowId;
        set
        {
            _inboundProductTransactionRowId = value;
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Left empty because the fields are built on first read of the field list rather than during
    /// initialization.
    /// </summary>
    public override void InitializeViewModel()
    {
    }
}
