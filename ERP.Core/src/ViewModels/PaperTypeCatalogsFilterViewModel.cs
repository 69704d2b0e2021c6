/*
 * Builds the filter for paper type catalogs: text matches on the paper type's code and description
 * against the shared filter string, plus lower and upper date bounds. InitializeViewModel creates
 * the advanced filter, then a filter model, then field predicates that read that model's dates,
 * and only then exposes the model through FilterModel.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.PaperTypeCatalogs;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class PaperTypeCatalogsFilterViewModel : BaseFilterViewModel<PaperTypeCatalogModel, PaperTypeCatalog>
    {
        public PaperTypeCatalogsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            AdvancedFilter = new PaperTypeCatalogsAdvancedFilter(this);

            PaperTypeCatalogFilterModel filterModel = new PaperTypeCatalogFilterModel(null);

            #region Filterable Fields

            // The two text fields use the same mixed filter string. Each date field passes every
            // catalog while its filter date is null. Otherwise it compares only the date part
            // (TruncateTime), so a catalog effective in the afternoon of the chosen day still
            // meets an effective-date bound of that day. The lambdas capture the local
            // filterModel, not the FilterModel property.
            FilterableFields = new List<FilterableField<PaperTypeCatalog>>()
            {
                new FilterableField<PaperTypeCatalog> (paperTypeCatalog => paperTypeCatalog.PaperType.Code.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),true,false),
                new FilterableField<PaperTypeCatalog> (paperTypeCatalog => paperTypeCatalog.PaperType.Description.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),true,false),

                new FilterableField<PaperTypeCatalog> (paperTypeCatalog =>
                            (DbFunctions.TruncateTime(paperTypeCatalog.EffectiveDate) >= filterModel.EffectiveDate
                            && filterModel.EffectiveDate != null) || filterModel.EffectiveDate == null,
                            Properties.Resources.Entities_PaperTypeCatalog_Properties_EffectiveDate_Label,false,true),

                new FilterableField<PaperTypeCatalog> (paperTypeCatalog =>
                            (DbFunctions.TruncateTime(paperTypeCatalog.ExpirationDate) <= filterModel.ExpirationDate
                            && filterModel.ExpirationDate != null) || filterModel.ExpirationDate == null,
                            Properties.Resources.Entities_PaperTypeCatalog_Properties_ExpirationDate_Label,false,true),
            };

            #endregion

            // Assigned last. Replacing FilterModel later would not change what the predicates
            // read, since they hold the local instance.
            FilterModel = filterModel;
        }

        /// <summary>
        /// Does nothing on culture change, so the labels read in InitializeViewModel keep the
        /// culture they had then.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
