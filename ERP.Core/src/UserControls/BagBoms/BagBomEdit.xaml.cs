using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.BagBoms
{
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for BagBomEdit.xaml
    /// </summary>
    public partial class BagBomEdit : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BagBomEdit"/> class.
        /// </summary>
        public BagBomEdit(ERP.Core.ViewModels.BomsEditableListViewModel bomsEditableListViewModel, int bomId)
        {
            // DataContext is set first so XAML bindings find the view model when
            // InitializeComponent runs.
            DataContext = new BagBomEditViewModel(bomsEditableListViewModel, bomId);
            InitializeComponent();
        }
        /// <summary>
        /// Closes the drop-down as soon as it opens, so the combo shows its value but offers no
        /// choices.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {

            // The cast yields null for any sender that is not a ComboBox, and the next line would
            // then throw.
            ComboBox combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
