/*
 * Code-behind for a control that adds a flute definition. The two constructor overloads accept
 * either the standalone list view model or the inner list view model. Both build a
 * FluteDefinitionAddViewModel from that list and the given model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteDefinitions
{
    /// <summary>
    /// Logica di interazione per FluteDefinitionAdd.xaml
    /// </summary>
    public partial class FluteDefinitionAdd : UserControl, DynaUserControl
    {
        #region Constructors

        public FluteDefinitionAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used with the standalone list; the compiler picks the overload by the static type of the
        /// list argument.
        /// </summary>
        public FluteDefinitionAdd(FluteDefinitionsEditableListViewModel editableListViewModel, FluteDefinitionModel model)
        {
            this.DataContext = new FluteDefinitionAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        /// <summary>
        /// Same as the previous overload, but for the inner list.
        /// </summary>
        public FluteDefinitionAdd(FluteDefinitionsInnerEditableListViewModel editableListViewModel, FluteDefinitionModel model)
        {
            this.DataContext = new FluteDefinitionAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
