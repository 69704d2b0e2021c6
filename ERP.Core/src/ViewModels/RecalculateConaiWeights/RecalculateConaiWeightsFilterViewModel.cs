/*
 * Sets up BOM filtering as a code text search plus optional customer, status, request quality,
 * production quality, FEFCO box and flute criteria. InitializeViewModel builds the criteria once
 * as lambdas over a single BomFilterModel and then exposes that same model as FilterModel. Edits
 * made later through FilterModel therefore take effect the next time the filter is evaluated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.RecalculateConaiWeights;
using ERP.Database;

namespace ERP.Core.ViewModels.RecalculateConaiWeights
{
    public class RecalculateConaiWeightsFilterViewModel : BaseFilterViewModel<BomModel, Bom>
    {
        public RecalculateConaiWeightsFilterViewModel(
            Action filter,
            bool shouldLoadAdvancedFilters = true)
            : base(
                  filter,
                  shouldLoadAdvancedFilters)
        {
        }
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            if (shouldLoadAdvancedFilters)
            {
                // The advanced filter panel is created only when requested, and it receives this
                // view model.
                AdvancedFilter = new RecalculateConaiWeightsAdvancedFilter(this);
            }

            HasCustomFilterableExpression = true;

            BomFilterModel filterModel = new BomFilterModel(null);

            // Every selection lambda captures the same filterModel instance, so its current
            // property values are read each time the filter is evaluated. Apart from the code text
            // match, each criterion passes all BOMs when its id is null (customer also when it is
            // 0); otherwise the BOM must match exactly. For example, CustomerId 5 keeps only BOMs
            // of customer 5, while CustomerId 0 keeps all of them. Flute is read through the
            // production quality of the BOM detail.
            FilterableFields = new List<FilterableField<Bom>>()
            {
                new FilterableField<Bom>(bom => bom.Code.Contains( MixedFilterString), App.Resources.GetByKey("Entities.BomDetail.Properties.Code.Label")),
                new FilterableField<Bom>(bom =>
                    (((filterModel.CustomerId != null && filterModel.CustomerId != 0)
                   && (bom.CustomerId == filterModel.CustomerId))
                   || (filterModel.CustomerId == 0 || filterModel.CustomerId == null)),
                    App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), false, true, null),
                new FilterableField<Bom>(bom =>
                    (((filterModel.BomStatusId == bom.BomDetail.BomStatusId
                     && filterModel.BomStatusId != null)
                     || filterModel.BomStatusId == null)),
                    App.Resources.GetByKey("Entities.Bom.Properties.BomStatus.Label"), false, true, null),
                new FilterableField<Bom>(bom =>
                    (((filterModel.RequestQualityId == bom.BomDetail.RequestQualityId
                     && filterModel.RequestQualityId != null)
                     || filterModel.RequestQualityId == null)),
                    App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label"), false, true, null),
                new FilterableField<Bom>(bom =>
                    (((filterModel.ProductionQualityId == bom.BomDetail.ProductionQualityId
                     && filterModel.ProductionQualityId != null)
                     || filterModel.ProductionQualityId == null)),
                    App.Resources.GetByKey("Entities.BomDetail.Properties.ProductionQuality.Label"), false, true, null),
                new FilterableField<Bom>(bom =>
                    (((filterModel.FefcoBoxId == bom.BomDetail.FefcoBoxId
                     && filterModel.FefcoBoxId != null)
                     || filterModel.FefcoBoxId == null)),
                    Resources.EntityTypes_FefcoBox_Label, false, true, null),
                new FilterableField<Bom>(bom =>
                    ((filterModel.FluteId == bom.BomDetail.ProductionQuality.FluteId && filterModel.FluteId != null)
                     || filterModel.FluteId == null),
                    Resources.Entities_FluteDefinition_Properties_Flute_Label, false, true, null),
            };

            // Must be the instance captured above; assigning a different model would leave the
            // lambdas reading the old one.
            FilterModel = filterModel;

        }

        /// <summary>
        /// Left empty, so culture changes trigger no handling here.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
        /// <summary>
        /// Only casts FilterModel; the field list built in InitializeViewModel stays as it is.
        /// </summary>
        public override void UpdateFilterableFields()
        {
            BomFilterModel bomFilterModel = (BomFilterModel)FilterModel;
        }
    }
}
