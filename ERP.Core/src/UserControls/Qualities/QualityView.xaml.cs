/*
 * Hosts the quality view: the constructor taking a model wraps it and the list view model in a
 * QualityViewViewModel and sets that as DataContext before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.Qualities
{
    /// <summary>
    /// Логика взаимодействия для QualityView.xaml
    /// </summary>
    public partial class QualityView : DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so bindings rely on one inherited or assigned later.
        /// </summary>
        public QualityView()
        {
            InitializeComponent();
        }

        public QualityView(IEditableListViewModel<QualityModel, Quality> editableListViewModel, QualityModel model)
        {
            DataContext = new QualityViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
