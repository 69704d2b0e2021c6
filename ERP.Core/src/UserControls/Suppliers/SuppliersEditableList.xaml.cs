/*
 * Code-behind for the suppliers editable list, whose constructor creates its own list view model,
 * passing true, and then loads the XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Suppliers
{
    public partial class SuppliersEditableList : DynaUserControl
    {
        #region Constructors

        public SuppliersEditableList()
        {
            DataContext = new SuppliersEditableListViewModel(true);
            InitializeComponent();

            // Subscribed after InitializeComponent, so the handler is attached once for each
            // control instance.
            Loaded += OnLoaded;
        }

        #endregion

        #region Event Handlers

        void OnLoaded(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
