/*
 * Filters the subcontractor work catalog view by supplier and by subcontractor work. The field
 * lambdas compare against the SupplierId and SubcontractorWorkId properties, which the advanced
 * filter control edits. A null id applies no restriction. CleanUpProperties resets both ids before
 * the base cleanup runs.
 */
using ERP.Core.UserControls.SubcontractorWorkCatalogs;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SubcontractorWorkCatalogs
{
  public class SubcontractorWorkCatalogsViewFilterViewModel : BaseViewFilterViewModel<SubcontractorWorkCatalogItem>
  {
    /// <summary>
    /// Cached once; the lambdas read the properties each time they run, so later id changes still
    /// apply.
    /// </summary>
    private List<FilterableViewField<SubcontractorWorkCatalogItem>> _filterableFields;
    public override List<FilterableViewField<SubcontractorWorkCatalogItem>> FilterableFields
    {
      get
      {
        if (_filterableFields == null)
        {
          // Example: with SupplierId null every item passes the first field; with SupplierId 5
          // only items whose SupplierId is 5 pass.
          _filterableFields = new List<FilterableViewField<SubcontractorWorkCatalogItem>>()
                    {
                        new FilterableViewField<SubcontractorWorkCatalogItem>(
                           subcontractorWorkCatalogItem => subcontractorWorkCatalogItem.SupplierId == SupplierId || SupplierId == null
                         , App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"),
                         true,
                         true
                        ),
                        new FilterableViewField<SubcontractorWorkCatalogItem>(
                           subcontractorWorkCatalogItem => subcontractorWorkCatalogItem.SubcontractorWorkId == SubcontractorWorkId || SubcontractorWorkId == null
                         , App.Resources.GetByKey("ComboBoxes.DepositTypes.Items.SubcontractorWork"),
                         true,
                         true
                        )
                    };

        }

        return _filterableFields;
      }
    }

    public SubcontractorWorkCatalogsViewFilterViewModel(Func<Task> filter) : base(filter) { }

    /// <summary>
    /// Created on first read and given this view model, so its edits set the properties the filters
    /// read.
    /// </summary>
    private UserControl _advancedFilter;
    public override UserControl AdvancedFilter
    {
      get
      {
        _advancedFilter ??= new SubcontractorWorkCatalogsViewAdvancedFilter(this);
        return _advancedFilter;
      }
    }
    #region Properties

    private int? _supplierId;
    public int? SupplierId
    {
      get
      {
        return _supplierId;
      }
      set
      {
        // The change notice lets the advanced filter control show the new id.
        _supplierId = value;
        NotifyPropertyChanged("SupplierId");
      }
    }

    private int? _subcontractorWorkId;
    public int? SubcontractorWorkId
    {
      get
      {
        return _subcontractorWorkId;
      }
      set
      {
        _subcontractorWorkId = value;
        NotifyPropertyChanged("SubcontractorWorkId");
      }
    }
    #endregion

    public override void InitializeViewModel()
    {
    }

    /// <summary>
    /// Clears both ids so the next filter run no longer restricts by supplier or work.
    /// </summary>
    public override void CleanUpProperties()
    {
      SubcontractorWorkId = null;
      SupplierId = null;
      base.CleanUpProperties();
    }
  }
}
