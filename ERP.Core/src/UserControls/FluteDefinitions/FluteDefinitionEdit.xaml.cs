/*
 * Code-behind for a control that edits a flute definition. The standalone list overload passes
 * only an id to FluteDefinitionEditViewModel. The inner list overload passes the model object
 * itself.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteDefinitions
{
    /// <summary>
    /// Logica di interazione per FluteDefinitionEdit.xaml
    /// </summary>
    public partial class FluteDefinitionEdit : UserControl, DynaUserControl
    {
        #region Constructors

        public FluteDefinitionEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes an int id rather than a model, so callers from the standalone list need only the
        /// key.
        /// </summary>
        public FluteDefinitionEdit(FluteDefinitionsEditableListViewModel editableListViewModel, int fluteDefinitionId)
        {
            // Set before InitializeComponent, so bindings resolve against this view model during
            // load.
            this.DataContext = new FluteDefinitionEditViewModel(editableListViewModel, fluteDefinitionId);
            InitializeComponent();
        }

        public FluteDefinitionEdit(FluteDefinitionsInnerEditableListViewModel editableListViewModel, FluteDefinitionModel model)
        {
            this.DataContext = new FluteDefinitionEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
