/*
 * WPF edit form for a subcontractor work. Its edit view model receives the parent works list view
 * model and only the work's id, not a model object.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace ERP.Core.UserControls.SubcontractorWorks
{
    /// <summary>
    /// Interaction logic for SubcontractorWorkEdit.xaml
    /// </summary>
    public partial class SubcontractorWorkEdit : DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// With no arguments, no view model is created.
        /// </summary>
        public SubcontractorWorkEdit()
        {
            InitializeComponent();
        }

        public SubcontractorWorkEdit(SubcontractorWorksEditableListViewModel editableListViewModel, int subcontractorWorkId)
        {
            DataContext = new SubcontractorWorkEditViewModel(editableListViewModel, subcontractorWorkId);
            InitializeComponent();
        }

        #endregion Constructors
    }
}
