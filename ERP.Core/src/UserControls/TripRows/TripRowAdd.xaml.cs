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
    /// Interaction logic for TripRowAdd.xaml
    /// </summary>
    public partial class TripRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowAdd"/> class.
        /// </summary>
        public TripRowAdd()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowAdd"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">trip rows view model</param>
        /// <param name="model">trip row model</param>
        /// <param name="refreshItem">callback to refresh an item</param>
        public TripRowAdd(TripPlanningRowsViewModel innerEditableListViewModel, TripRowModel model, Action<int> refreshItem)
        {
            // Assigning the DataContext before InitializeComponent gives the XAML bindings their
            // source as soon as they are created.
            this.DataContext = new TripRowAddViewModel(innerEditableListViewModel, model, refreshItem);

            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowAdd"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">trip rows view model</param>
        /// <param name="model">trip row model</param>
        public TripRowAdd(BaseInnerEditableListViewModel<TripRowModel, TripRow> innerEditableListViewModel, TripRowModel model)
        {
            this.DataContext = new TripRowAddViewModel(innerEditableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
