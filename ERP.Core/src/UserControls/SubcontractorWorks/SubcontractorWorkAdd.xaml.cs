/*
 * WPF add form for a subcontractor work. The second constructor binds it to an add view model
 * built from the works editable list view model and the new work's model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Styles.Components;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;

// ReSharper disable once CheckNamespace
namespace ERP.Core.UserControls.SubcontractorWorks
{
    /// <summary>
    /// Interaction logic for SubcontractorWorkAdd.xaml
    /// </summary>
    public partial class SubcontractorWorkAdd : DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// XAML instantiation needs this parameterless form; the control then inherits its data
        /// context from its parent.
        /// </summary>
        public SubcontractorWorkAdd()
        {
            InitializeComponent();
        }
        
        public SubcontractorWorkAdd(SubcontractorWorksEditableListViewModel editableListViewModel, SubcontractorWorkModel model)
        {
            DataContext = new SubcontractorWorkAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion Constructors
    }
}
