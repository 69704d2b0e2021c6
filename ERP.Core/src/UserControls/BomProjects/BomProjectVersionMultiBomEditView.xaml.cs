/*
 * Multi-BOM edit view for a project version, built the same way as the single-BOM view but with
 * its own view model type.
 */
namespace ERP.Core.UserControls.BomProjects {

    #region Usings

    using System;
    using Database;
    using System.Windows.Controls;
    using System.Threading.Tasks;
    using Models;
    using ViewModels.BomProjects;
    using ApplicationFunctionalities.Templates.Windows;

    #endregion

    /// <summary>
    ///     Interaction logic for BomProjectVersionMultiBomEditView.xaml
    /// </summary>
    public partial class BomProjectVersionMultiBomEditView : UserControl {
        #region Constructors

        public BomProjectVersionMultiBomEditView(ErpDatabaseContainer dbContext,
            BomProjectModel bomProject, BomProjectVersion bomProjectVersion,
            bool isNew, Func<Task> onSave, DynaWindow window) {
            // Set before InitializeComponent so the XAML's bindings resolve against this view
            // model; the save callback and window are passed on as given.
            DataContext = new BomProjectVersionMultiBomEditViewModel(dbContext, bomProject,
                bomProjectVersion, isNew, onSave, window);
            InitializeComponent();
        }

        #endregion

    }

}
