/*
 * Backs a WPF control for editing a problem by id, bound to an edit view model tied to the owning
 * list view model.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Problems
{
    /// <summary>
    /// Logica di interazione per ProblemEdit.xaml
    /// </summary>
    public partial class ProblemEdit : UserControl, DynaUserControl
    {
        public ProblemEdit()
        {
            InitializeComponent();
        }

        public ProblemEdit(ProblemsEditableListViewModel editableListViewModel, int problemId)
        {
            DataContext = new ProblemEditViewModel(editableListViewModel, problemId);

            InitializeComponent();
        }

        /// <summary>
        /// Same handler as in the add control: closing the drop-down as soon as it opens keeps the
        /// combo box's list hidden, so its value cannot be changed from the list.
        /// </summary>
        private void ComboBoxDropDownOpened(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
