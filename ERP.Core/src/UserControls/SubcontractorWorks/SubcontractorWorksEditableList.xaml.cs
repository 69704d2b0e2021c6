/*
 * Editable list of subcontractor works. Unlike the machine and plant lists, it creates its own
 * list view model, passing true, and makes it the data context before the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace ERP.Core.UserControls.SubcontractorWorks
{
    /// <summary>
    /// Interaction logic for SubcontractorWorksEditableList.xaml
    /// </summary>
    public partial class SubcontractorWorksEditableList : DynaUserControl
    {
        #region Constructors

        public SubcontractorWorksEditableList()
        {
            DataContext = new SubcontractorWorksEditableListViewModel(true);
            InitializeComponent();
        }

        #endregion Constructors
    }
}
