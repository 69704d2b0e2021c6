/*
 * Defines the filterable fields of the monthly value list and the filter model they read. Each
 * field is a predicate over MonthlyValue that reads the shared filterModel. Values set on that
 * model later, for example through the advanced filter panel created at the end, therefore change
 * what the predicates match. The constructor hands the reload callback to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Core.UserControls.MonthlyValues;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe responsável por implementar os filtros da listagem de valores mensais.
    /// </summary>
    public class MonthlyValuesFilterViewModel : BaseFilterViewModel<MonthlyValueModel, MonthlyValue>
    {
        #region Constructors

        /// <summary>
        /// Construtor padrão desta classe.
        /// </summary>
        public MonthlyValuesFilterViewModel(Action filter) : base(filter, true) { }
        #endregion
        #region Methods

        /// <summary>
        /// Método responsável por inicializar o ViewModel
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Created with null. The same instance is captured by every predicate below and then
            // exposed as FilterModel, so both must stay one object.
            var filterModel = new MonthlyValueFilterModel(null);

            // The code field keeps rows whose product code contains MixedFilterString. The month
            // and year predicates parse as (set and nonzero and equal) or (zero or null), so 0 or
            // null means no restriction: Month 3 keeps only rows for month 3, and Month 0 keeps
            // all. The group, product and category predicates likewise pass every row while their
            // id is null, and otherwise require an exact id match.
            FilterableFields = new List<FilterableField<MonthlyValue>>
            {
                new FilterableField<MonthlyValue>(monthlyValue => monthlyValue.Product.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true, false),
                new FilterableField<MonthlyValue>(monthlyValue => filterModel.Month != null && filterModel.Month != 0 && monthlyValue.Month == filterModel.Month || (filterModel.Month == 0 || filterModel.Month == null), App.Resources.GetByKey("MonthlyValues.MonthlyValue.Month.Label"), true, true),
                new FilterableField<MonthlyValue>(monthlyValue => filterModel.Year != null && filterModel.Year != 0 && monthlyValue.Year == filterModel.Year || (filterModel.Year == 0 || filterModel.Year == null), App.Resources.GetByKey("MonthlyValues.MonthlyValue.Year.Label"), true, true),
                new FilterableField<MonthlyValue>(monthlyValue => filterModel.ProductGroupId == null || (filterModel.ProductGroupId != null && filterModel.ProductGroupId.Value == monthlyValue.Product.ProductGroupId), App.Resources.GetByKey("Entities.PurchaseCatalogs.Properties.ProductGroup.Label"), true, true),
                new FilterableField<MonthlyValue>(monthlyValue => filterModel.ProductId == null || (filterModel.ProductId != null && filterModel.ProductId.Value == monthlyValue.ProductId), App.Resources.GetByKey("Entities.PurchaseCatalogs.Properties.Product.Label"), true, true),
                new FilterableField<MonthlyValue>(monthlyValue => filterModel.ProductCategoryId == null || (filterModel.ProductCategoryId != null && filterModel.ProductCategoryId.Value == monthlyValue.Product.ProductCategoryId), App.Resources.GetByKey("Entities.PurchaseCatalogs.Properties.ProductCategory.Label"), true, true),
            };

            // Assigned after the fields, so the exposed model is the instance their predicates
            // read.
            FilterModel = filterModel;

            // The advanced filter control receives this view model, which gives it access to the
            // same filter model.
            AdvancedFilter = new MonthlyValuesAdvancedFilter(this);
        }

        /// <summary>
        /// Método executado ao chamar o evento de mudança de CurrentCulture.
        /// </summary>
        /// <param name="target">Alvo a ser atingido.</param>
        /// <param name="args">Argumentos do Event Handler de mudança de PropertyChanged.</param>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
        #endregion
    }
}
