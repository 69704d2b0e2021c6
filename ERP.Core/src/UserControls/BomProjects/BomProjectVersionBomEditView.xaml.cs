/*
 * Edit view for one BOM of a project version. It only builds its view model from the constructor
 * arguments and then loads its XAML.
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
    ///     Interaction logic for BomProjectVersionBomEditView.xaml
    /// </summary>
    public partial class BomProjectVersionBomEditView : UserControl {
        #region Constructors

        public BomProjectVersionBomEditView(ErpDatabaseContainer dbContext,
            BomProjectModel bomProject, BomProjectVersion bomProjectVersion,
            bool isNew, Func<Task> onSave, DynaWindow window) {
            // All six arguments, including the save callback and the host window, go straight to
            // the view model; the view keeps no copy of them.
            DataContext = new BomProjectVersionBomViewModel(dbContext, bomProject,
                bomProjectVersion, isNew, onSave, window);
            InitializeComponent();
        }

        #endregion

    }

}
