/*
 * Code-behind for the quality search list, whose data context is a QualitiesSearchListViewModel
 * built from a quality id and an optional window.
 */
namespace ERP.Core.UserControls.Qualities
{
    using System.Windows.Controls;

    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Lógica de interacción para QualitiesSearchList.xaml
    /// </summary>
    public partial class QualitiesSearchList : UserControl, DynaUserControl
    {
        public QualitiesSearchList()
        {
            this.InitializeComponent();
        }

        public QualitiesSearchList(int qualityId, DynaWindow dynaWindow = null)
        {
            // Set before InitializeComponent so XAML bindings see it at once; a null dynaWindow is
            // passed on unchanged.
            this.DataContext = new QualitiesSearchListViewModel(qualityId, dynaWindow);
            this.InitializeComponent();
        }
    }
}
