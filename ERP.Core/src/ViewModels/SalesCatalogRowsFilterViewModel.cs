/*
 * InitializeViewModel creates the advanced filter control on the UI dispatcher and then a filter
 * model. Its filterable fields are lambdas that capture that model, so values later set on it
 * change the filtering without the fields being rebuilt. The first three fields search
 * MixedFilterString in codes and names. The others each test one filter model value and match
 * every row while that value is null. GetDimensionsExpression builds a separate condition from the
 * sizes of a filter model passed in.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.SalesCatalogRows;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter of the sales catalog rows editable list: the free text on product, customer and
    /// destination; the values of the advanced filter's filter model (customer, destination,
    /// product, qualities, groups, dates); and the sizes of the dimension finder.
    /// </summary>
    public class SalesCatalogRowsFilterViewModel : BaseFilterViewModel<SalesCatalogRowModel, SalesCatalogRow>
    {
        public SalesCatalogRowsFilterViewModel(ErpDatabaseContainer dbContext, Action filter) : base(filter, true)
        {
            DbContext = dbContext;
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The control must be created on the UI thread, so Invoke runs the creation there
            // synchronously; without a current Application no control is created.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                AdvancedFilter = new SalesCatalogRowsAdvancedFilter(this);
            });

            // This single instance is captured by every lambda below and is the one published as
            // FilterModel, so filter values must be set on this object.
            var filterModel = new SalesCatalogRowFilterModel();

            // The quality and FEFCO fields match a row when any non-deleted BOM of its product has
            // the chosen value. The two date fields require EffectiveDate on or after the from
            // date and ExpirationDate on or before the to date, so a row must lie inside the
            // range.
            FilterableFields = new List<FilterableField<SalesCatalogRow>>
            {
                new FilterableField<SalesCatalogRow>(x => x.Product.Code.Contains(MixedFilterString) || x.Product.Description1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), true, false),
                new FilterableField<SalesCatalogRow>(x => x.Customer.Code.Contains(MixedFilterString) || x.Customer.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), true, false),
                new FilterableField<SalesCatalogRow>(x => x.Destination.Code.Contains(MixedFilterString) || x.Destination.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Destination.Label"), true, false),
                new FilterableField<SalesCatalogRow>(x => filterModel.CustomerId == null || x.CustomerId == filterModel.CustomerId, App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), true, true),
                new FilterableField<SalesCatalogRow>(x => filterModel.DestinationId == null || x.DestinationId == filterModel.DestinationId, App.Resources.GetByKey("Entities.Default.Properties.Destination.Label"), true, true),
                new FilterableField<SalesCatalogRow>(x => filterModel.ProductId == null || x.ProductId == filterModel.ProductId, App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), true, true),
                new FilterableField<SalesCatalogRow>(x => filterModel.CustomerStatisticalGroupId == null || x.Customer.CustomersStatisticalGroupId == filterModel.CustomerStatisticalGroupId, App.Resources.GetByKey("Entities.Customer.Properties.StatisticalGroup.Label"), true, true),
                new FilterableField<SalesCatalogRow>(x => filterModel.SalesAgentId == null || x.Customer.SalesAgentId == filterModel.SalesAgentId, App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"), true, true),
                new FilterableField<SalesCatalogRow>(x => filterModel.ProductionQualityId == null || x.Product.Boms.Any(b => !b.IsDeleted && b.BomDetail.ProductionQualityId == filterModel.ProductionQualityId), App.Resources.GetByKey("Entities.BomDetail.Properties.ProductionQuality.Label"), true, true),
                new FilterableField<SalesCatalogRow>(x => filterModel.RequestQualityId == null || x.Product.Boms.Any(b => !b.IsDeleted && b.BomDetail.RequestQualityId == filterModel.RequestQualityId), App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label"), true, true),
                new FilterableField<SalesCatalogRow>(x => filterModel.FefcoBoxId == null || x.Product.Boms.Any(b => !b.IsDeleted && b.BomDetail.FefcoBoxId == filterModel.FefcoBoxId), App.Resources.GetByKey("Entities.BomDetail.Properties.FefcoBox.Label"), true, true),
                new FilterableField<SalesCatalogRow>(x => filterModel.EffectiveDate == null || x.EffectiveDate >= filterModel.EffectiveDate, App.Resources.GetByKey("Entities.SalesCatalog.Properties.EffectiveDate.Label"), true, true),
                new FilterableField<SalesCatalogRow>(x => filterModel.ExpirationDate == null || x.ExpirationDate <= filterModel.ExpirationDate, App.Resources.GetByKey("Entities.SalesCatalog.Properties.ExpirationDate.Label"), true, true)
            };

            FilterModel = filterModel;
        }

        /// <summary>
        /// The rows whose product has a BOM of the sizes given, each within the tolerance (a
        /// percentage of the size: 1000 with 5 matches 950 to 1050); sizes left empty set no
        /// condition. External dimensions are the box's length, width and height, internal ones
        /// its internal length, width and height.
        /// </summary>
        public Expression<Func<SalesCatalogRow, bool>> GetDimensionsExpression(SalesCatalogRowFilterModel filterModel)
        {
            // With no filter model, every row matches.
            if (filterModel == null)
                return x => true;

            // A null tolerance means 0, which requires an exact size match.
            int tolerance = filterModel.Tollerance ?? 0;
            // The sizes are copied into locals, so the expression keeps the values they had at
            // this call even if the filter model changes later.
            int? sw = filterModel.SheetWidth, sl = filterModel.SheetLength, tw = filterModel.ToolWidth, tl = filterModel.ToolLength,
                 pw = filterModel.PieceWidth, pl = filterModel.PieceLength,
                 e1 = filterModel.ExternalDimension1, e2 = filterModel.ExternalDimension2, e3 = filterModel.ExternalDimension3,
                 i1 = filterModel.InternalDimension1, i2 = filterModel.InternalDimension2, i3 = filterModel.InternalDimension3;

            // With no size given, no BOM condition is added, so products without BOMs also pass.
            if (new[] { sw, sl, tw, tl, pw, pl, e1, e2, e3, i1, i2, i3 }.All(x => x == null))
                return x => true;

            // All given sizes must be met by the same non-deleted BOM. The margin uses integer
            // arithmetic and truncates: 1005 with 3 percent gives 3015 / 100 = 30, so 975 to 1035
            // matches.
            return x => x.Product.Boms.Any(b => !b.IsDeleted
                && (sw == null || (b.BomDetail.SheetWidth >= sw - sw * tolerance / 100 && b.BomDetail.SheetWidth <= sw + sw * tolerance / 100))
                && (sl == null || (b.BomDetail.SheetLength >= sl - sl * tolerance / 100 && b.BomDetail.SheetLength <= sl + sl * tolerance / 100))
                && (tw == null || (b.BomDetail.ToolWidth >= tw - tw * tolerance / 100 && b.BomDetail.ToolWidth <= tw + tw * tolerance / 100))
                && (tl == null || (b.BomDetail.ToolLength >= tl - tl * tolerance / 100 && b.BomDetail.ToolLength <= tl + tl * tolerance / 100))
                && (pw == null || (b.BomDetail.PieceWidth >= pw - pw * tolerance / 100 && b.BomDetail.PieceWidth <= pw + pw * tolerance / 100))
                && (pl == null || (b.BomDetail.PieceLength >= pl - pl * tolerance / 100 && b.BomDetail.PieceLength <= pl + pl * tolerance / 100))
                && (e1 == null || (b.BomDetail.BoxLength >= e1 - e1 * tolerance / 100 && b.BomDetail.BoxLength <= e1 + e1 * tolerance / 100))
                && (e2 == null || (b.BomDetail.BoxWidth >= e2 - e2 * tolerance / 100 && b.BomDetail.BoxWidth <= e2 + e2 * tolerance / 100))
                && (e3 == null || (b.BomDetail.BoxHeight >= e3 - e3 * tolerance / 100 && b.BomDetail.BoxHeight <= e3 + e3 * tolerance / 100))
                && (i1 == null || (b.BomDetail.BoxInternalLength >= i1 - i1 * tolerance / 100 && b.BomDetail.BoxInternalLength <= i1 + i1 * tolerance / 100))
                && (i2 == null || (b.BomDetail.BoxInternalWidth >= i2 - i2 * tolerance / 100 && b.BomDetail.BoxInternalWidth <= i2 + i2 * tolerance / 100))
                && (i3 == null || (b.BomDetail.BoxInternalHeight >= i3 - i3 * tolerance / 100 && b.BomDetail.BoxInternalHeight <= i3 + i3 * tolerance / 100)));
        }
    }
}
