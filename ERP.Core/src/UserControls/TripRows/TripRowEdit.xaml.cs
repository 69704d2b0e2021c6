namespace ERP.Core.UserControls.TripRows
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Windows.Controls;

    using ERP.Core.Models;
    using ERP.Core.UserControls.Styles.Components;
    using ERP.Core.ViewModels;
    using ERP.Core.ViewModels.TripPlannings;
    using ERP.Database;
    using ERP.Domain;

    using FluentValidation;

    /// <summary>
    /// Interaction logic for TripRowEdit.xaml
    /// </summary>
    public partial class TripRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowEdit"/> class.
        /// </summary>
        public TripRowEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowEdit"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">trip rows view model</param>
        /// <param name="tripRowId">EF TripRow id</param>
        /// <param name="refreshItem">callback to refresh an item</param>
        public TripRowEdit(TripPlanningRowsViewModel innerEditableListViewModel, int tripRowId, Action<int> refreshItem = null)
        {
            // The row is identified by its id here, not by a model instance as in the other
            // overload.
            this.DataContext = new TripRowEditViewModel(innerEditableListViewModel, tripRowId, refreshItem);

            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowEdit"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">trip rows view model</param>
        /// <param name="model">trip row model</param>
        public TripRowEdit(BaseInnerEditableListViewModel<TripRowModel, TripRow> innerEditableListViewModel, TripRowModel model)
        {
            this.DataContext = new TripRowEditViewModel(innerEditableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
