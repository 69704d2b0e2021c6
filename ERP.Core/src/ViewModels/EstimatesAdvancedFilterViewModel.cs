/*
 * Supplies the extra data sources for the estimates advanced filter. These are the quote
 * management choices and search lists for BOMs and customers. Each property builds its value on
 * first read and returns the cached instance afterwards. Both search lists are tied to this
 * filter's Window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Converters;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class EstimatesAdvancedFilterViewModel : BaseAdvancedFilterViewModel<EstimateModel, Estimate>
    {
        #region Fields
        private Dictionary<int, string> _quotemanagementsItems;
        private BomsSearchListViewModel _bomsSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        #endregion Fields

        #region Properties
        public Dictionary<int, string> QuotemanagementsItems
        {
            get
            {
                // Built once from non-deleted combo box items whose ComboBox description is
                // "QuoteManagement", mapping each item Id to its resolved display text. The
                // "ComboBox" include lets the query filter on the related ComboBox. The culture
                // change handler is empty, so these names keep the language that was active on
                // first read.
                if (_quotemanagementsItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _quotemanagementsItems = comboBoxItemModel
                        .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "QuoteManagement", new List<string> { "ComboBox" })
                        .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _quotemanagementsItems;
            }
        }

        public BomsSearchListViewModel BomsSearchListViewModel
        {
            get
            {
                if (_bomsSearchListViewModel == null)
                {
                    // Kept after creation so the search state survives repeated reads of the
                    // property.
                    _bomsSearchListViewModel = new BomsSearchListViewModel(Window);
                }
                return _bomsSearchListViewModel;
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }
        #endregion Properties

        /// <summary>
        /// Constructor
        /// </summary>
        public EstimatesAdvancedFilterViewModel(BaseFilterViewModel<EstimateModel, Estimate> filterViewModel) : base(filterViewModel) { }

        /// <summary>
        /// Left empty, so nothing cached here is rebuilt when the culture changes.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
