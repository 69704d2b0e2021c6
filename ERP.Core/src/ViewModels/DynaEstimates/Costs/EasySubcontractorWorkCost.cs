/*
 * Models a subcontractor work cost entered by hand for each estimate quantity.
 * EasySubcontractorWorkCostParams keeps one EstimateSubcontractorWorkCost row per quantity of the
 * builder's EstimateModels and resynchronizes that list every time it is read. Each row starts
 * from a default total or, failing that, a per-unit purchase catalog price for the first live
 * subcontracted component of the BOM. EasySubcontractorWorkCost._calculate picks the row for the
 * requested quantity and returns its total, else per-unit price times quantity, else zero. On a
 * row, Value and ValuePerUnit exclude each other: setting one to a nonzero value clears the other.
 */
#region

using ERP.Core.Components;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using ERP.Core.Models;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using CatalogHelpers = ERP.Domain.Helpers.CatalogHelpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Utilities;

#endregion

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    public class EasySubcontractorWorkCostParams : CostParams
    {
        public ObservableCollection<EstimateSubcontractorWorkCost> _estimateSubcontractorWorkCosts;

        public ObservableCollection<EstimateSubcontractorWorkCost> EstimateSubcontractorWorkCosts
        {
            get
            {
                // A null or empty list is rebuilt with one row per estimate. Every estimate adds a
                // row here, even when two estimates share a quantity.
                if (_estimateSubcontractorWorkCosts == null || !_estimateSubcontractorWorkCosts.Any())
                {
                    _estimateSubcontractorWorkCosts = new ObservableCollection<EstimateSubcontractorWorkCost>();
                    foreach (EstimateModel estimateModel in EstimatesBuilder.EstimateModels)
                    {
                        _estimateSubcontractorWorkCosts.Add(new EstimateSubcontractorWorkCost(EstimatesBuilder.Bom, estimateModel.Entity.Quantity, DefaultValue));
                    }
                }
                else
                {
                    foreach (EstimateModel estimateModel in EstimatesBuilder.EstimateModels)
                    {
                        // Adds a row only for quantities that have none yet, so existing rows keep
                        // the values the user entered.
                        if (!_estimateSubcontractorWorkCosts.Select(x => x.Quantity).Contains(estimateModel.Entity.Quantity))
                        {
                            _estimateSubcontractorWorkCosts.Add(new EstimateSubcontractorWorkCost(EstimatesBuilder.Bom, estimateModel.Entity.Quantity, DefaultValue));
                        }
                    }

                    // Iterates over a copy because rows are removed from the live collection
                    // inside the loop. Rows whose quantity no longer matches any estimate are
                    // dropped.
                    foreach (EstimateSubcontractorWorkCost estimateSubcontractorWorkCost in _estimateSubcontractorWorkCosts.ToList())
                    {
                        if (!EstimatesBuilder.EstimateModels.Select(x => x.Entity.Quantity).Contains(estimateSubcontractorWorkCost.Quantity))
                        {
                            _estimateSubcontractorWorkCosts.Remove(estimateSubcontractorWorkCost);
                        }
                    }
                }
                return _estimateSubcontractorWorkCosts;
            }
            set
            {
                // Stores clones, so later edits to the assigned rows do not reach this list.
                // Clones carry only Quantity, Value and ValuePerUnit, without Bom or component.
                _estimateSubcontractorWorkCosts = new ObservableCollection<EstimateSubcontractorWorkCost>(value.Select(x => x.Clone()));
                NotifyPropertyChanged();
            }
        }
        public EstimatesBuilder EstimatesBuilder { get; set; }
        public decimal? DefaultValue { get; set; }

        public EasySubcontractorWorkCostParams(EstimatesBuilder estimatesBuilder, decimal? defaultValue = null)
        {
            EstimatesBuilder = estimatesBuilder;
            DefaultValue = defaultValue;
        }
    }

    public class EasySubcontractorWorkCost : BaseCost
    {
        private EasySubcontractorWorkCostParams _params;
        public EasySubcontractorWorkCostParams Params
        {
            get
            {
                if (_params == null)
                {
                    // Created without a default value. The constructor may set DefaultValue
                    // afterwards, and rows built later on first read of the list pick it up.
                    _params = new EasySubcontractorWorkCostParams(EstimatesBuilder);
                }
                return _params;
            }
        }

        public override bool CanEditParams => true;

        public EasySubcontractorWorkCost(EstimatesBuilder estimatesBuilder, decimal value) : base(estimatesBuilder)
        {
            // The default total is applied only when the BOM has a non-deleted component whose
            // routing points to subcontractor work.
            if (Bom.BomComponents.Where(x => x.BomRoutingId != null && x.IsDeleted == false && x.BomRouting.SubcontractorWorkId != null).Any())
            {
                Params.DefaultValue = value;
            }
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = Decimal.Zero, bool isReversed = false, int? qualityId = null,
            int? trayAssemblySupplierId = null)
        {
            // Reading the property first syncs rows with the estimate quantities. First throws
            // InvalidOperationException if no row has this exact quantity.
            EstimateSubcontractorWorkCost subcontractorWorkCost = Params.EstimateSubcontractorWorkCosts.Where(x => x.Quantity == quantity).First();
            if (!subcontractorWorkCost.Value.IsNullOrZero())
            {
                return subcontractorWorkCost.Value.Value;
            }

            if (!subcontractorWorkCost.ValuePerUnit.IsNullOrZero())
            {
                // Example: a per-unit price of 0.5 at quantity 1000 gives 500.
                return subcontractorWorkCost.ValuePerUnit.Value * quantity;
            }

            // Only under this customization, and only when a subcontracted component exists, is a
            // message appended to ErrorMessage for a zero result.
            if (CustomizedCode.IsRalvoro())
            {
                if (Bom.BomComponents.Where(x => x.BomRoutingId != null && x.IsDeleted == false && x.BomRouting.SubcontractorWorkId != null).Any())
                {
                    ErrorMessage += "Inserire un costo";
                }
            }
            return Decimal.Zero;
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            return new EasySubcontractorWorkCostEditParams(this, saveCallback);
        }
    }

    /// <summary>
    /// One editable cost row for a single estimate quantity, bound to the UI through
    /// PropertyChanged.
    /// </summary>
    public class EstimateSubcontractorWorkCost : INotifyPropertyChangedExtension, INotifyPropertyChanged
    {
        public decimal Quantity { get; set; }
        private decimal? _value;
        public decimal? Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Clearing ValuePerUnit re-enters its setter with null, which does not clear Value
                // back, so the two setters do not loop. Example: ValuePerUnit 2, then Value 300,
                // leaves ValuePerUnit null.
                if(!_value.IsNullOrZero())
                {
                    ValuePerUnit = null;
                }

                NotifyPropertyChanged();
            }
        }
        private decimal? _valuePerUnit;
        public decimal? ValuePerUnit
        {
            get
            {
                return _valuePerUnit;
            }
            set
            {
                _valuePerUnit = value;
                if (!_valuePerUnit.IsNullOrZero())
                {
                    Value = null;
                }
                NotifyPropertyChanged();
            }
        }
        public Bom Bom { get; set; }
        public BomComponent SubcontractorBomComponent { get; set; }

        public EstimateSubcontractorWorkCost()
        {
        }

        public EstimateSubcontractorWorkCost(Bom bom, decimal quantity, decimal? defaultValue = null)
        {
            // Value is set before ReloadPrice runs, so a nonzero default total prevents the
            // catalog lookup.
            Value = defaultValue;
            Quantity = quantity;
            Bom = bom;
            // The first non-deleted component routed to subcontractor work. It stays null when
            // there is none, and then no price is loaded.
            SubcontractorBomComponent = Bom.BomComponents.Where(x => x.BomRoutingId != null && x.IsDeleted == false && x.BomRouting.SubcontractorWorkId != null).FirstOrDefault();
            ReloadPrice();
        }

        public void ReloadPrice()
        {
            // Opens its own database context on the selected connection string, and only when
            // there is a component and no total value yet.
            if(SubcontractorBomComponent!=null && Value.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // A missing work or supplier gives 0, which the next check treats as no
                    // supplier and skips.
                    var supplierId = dbContext.SubcontractorWorks.Where(x => x.Id == SubcontractorBomComponent.BomRouting.SubcontractorWorkId).Select(x => x.SupplierId).FirstOrDefault() ?? default;
                    
                    if (!((int?)supplierId).IsNullOrZero())
                    {
                        // Catalog price valid today for this supplier, work and the BOM's product,
                        // at this row's quantity. A null result leaves ValuePerUnit unchanged.
                        var catalogPrice = CatalogHelpers.PurchaseCatalogRowHelper.GetCatalogPrice(dbContext, DateTime.Today, DateTime.Today, supplierId, SubcontractorBomComponent?.BomRouting?.SubcontractorWorkId ?? default, Bom.ProductId, Quantity);
                        if(catalogPrice!= null)
                        {
                            ValuePerUnit = catalogPrice.CurrentValuePerUnit;
                        }
                    }
                }
            }
        }

        public EstimateSubcontractorWorkCost Clone()
        {
            // Assigns the backing fields directly, so the mutual clearing in the setters is not
            // triggered and no change events fire.
            return new EstimateSubcontractorWorkCost{ Quantity = Quantity, _value = Value, _valuePerUnit = ValuePerUnit};
        }

        #region INotifyPropertyChanged Members



        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion
    }
}
