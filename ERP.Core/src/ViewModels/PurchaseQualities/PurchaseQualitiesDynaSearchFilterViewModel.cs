/*
 * Supplies the purchased-quality search with its two text filters: one tests whether the code
 * contains MixedFilterString, the other whether the description does. The field list is built on
 * first read and cached, and the filter delegate from the constructor is handed to the base class,
 * which the list view model fills with its BuildList.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseQualities;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using System.Data.Entity;
using System.Linq;
using ERP.Core.UserControls;
using ERP.Database.Views;
using Infralution.Localization.Wpf;

namespace ERP.Core.ViewModels.PurchaseQualities
{
    /// <summary>
    /// Filter for the purchased-quality search, matching the typed text against code or
    /// description.
    /// </summary>
    public class PurchaseQualitiesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<PurchaseQualityDynaSearchItem>
    {
        /// <summary>
        /// The delegate is passed on unchanged; the list view model gives its BuildList here.
        /// </summary>
        public PurchaseQualitiesDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }


        /// <summary>
        /// Null until FilterableFields is first read, then holds the cached list.
        /// </summary>
        private List<FilterableDynaSearchField<PurchaseQualityDynaSearchItem>> _filterableFields;

        public override List<FilterableDynaSearchField<PurchaseQualityDynaSearchItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // Built once; both fields look for MixedFilterString as a substring, so a row
                    // matches when either its code or its description contains the text.
                    _filterableFields = new List<FilterableDynaSearchField<PurchaseQualityDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<PurchaseQualityDynaSearchItem>(purchaseQuality =>
                            purchaseQuality.Code.Contains(MixedFilterString) , App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                            true),
                        new FilterableDynaSearchField<PurchaseQualityDynaSearchItem>(purchaseQuality =>
                            purchaseQuality.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                            true)
                    };
                }

                // Later reads return this same list; the lambdas capture this, so they read
                // MixedFilterString when evaluated, not when the list was built.
                return _filterableFields;
            }
        }

        /// <summary>
        /// Empty, because the filter fields are built lazily.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
