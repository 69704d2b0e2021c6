/*
 * Supplies the filter settings for the container search: a single filter field that keeps
 * containers whose serial number contains the typed text, plus the search callback, which is
 * passed on to the base class.
 */
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Extensions;
using ERP.Domain.Interfaces.Queries;
using Microsoft.Maps.MapControl.WPF;
using MindFusion.Diagramming;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Containers
{
    public class ContainersDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ContainerDynaSearchItem>
    {
        private List<FilterableDynaSearchField<ContainerDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<ContainerDynaSearchItem>> FilterableFields
        {
            get
            {
                // The list is built once, on first read; the lambda reads MixedFilterString from
                // this instance, so the cached field still uses the text that is current at each
                // search.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<ContainerDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<ContainerDynaSearchItem>(Container => Container.SerialNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"))
                    };
                }
                return _filterableFields;
            }
        }

        #region Constructors

        /// <summary>
        /// The filter delegate goes straight to the base class; this class keeps no state of its
        /// own beyond the cached field list.
        /// </summary>
        public ContainersDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        #endregion Constructors

        #region Methods

        public override void InitializeViewModel()
        {
        }

        #endregion Methods
    }
}
