/*
 * Version editor for a BOM project. Its view model receives the database context, the project and
 * the host window.
 */
namespace ERP.Core.UserControls.BomProjects {
    #region Usings

    using Database;
    using System.Windows.Controls;
    using Models;
    using ApplicationFunctionalities.Templates.Windows;
    using ViewModels.BomProjects;

    #endregion

    /// <summary>
    ///     Interaction logic for BomProjectVersionEditView.xaml
    /// </summary>
    public partial class BomProjectVersionEditView : UserControl {
        #region Constructors

        public BomProjectVersionEditView(ErpDatabaseContainer dbContext,
            BomProjectModel bomProject, DynaWindow window) {
            // The view model exists before InitializeComponent, so bindings in the XAML find it
            // when they are first evaluated.
            DataContext = new BomProjectVersionEditViewModel(dbContext,
                bomProject, window);
            InitializeComponent();
        }

        #endregion

    }

}
