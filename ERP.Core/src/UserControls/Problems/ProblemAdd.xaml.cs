/*
 * Backs a WPF control for adding a problem, bound to an add view model built from the owning list
 * view model and the model being added.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Problems
{
    /// <summary>
    /// Logica di interazione per ProblemAdd.xaml
    /// </summary>
    public partial class ProblemAdd : UserControl, DynaUserControl
    {
        public ProblemAdd()
        {
            InitializeComponent();
        }

        public ProblemAdd(ProblemsEditableListViewModel editableListViewModel, ProblemModel model)
        {
            DataContext = new ProblemAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        /// <summary>
        /// As a DropDownOpened handler it closes the drop-down at once, so the combo box never
        /// shows its list and no value can be picked from it there.
        /// </summary>
        private void ComboBoxDropDownOpened(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
