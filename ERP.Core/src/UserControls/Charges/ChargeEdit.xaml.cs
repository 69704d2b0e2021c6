/*
 * A WPF user control that gets its DataContext from a new ChargeEditViewModel built from either of
 * two kinds of parent list view model plus a ChargeModel. Each overload assigns the DataContext
 * before loading the XAML, and the parameterless overload leaves it to be inherited from the
 * parent element.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Charges
{
    /// <summary>
    /// Logica di interazione per ChargeEdit.xaml
    /// </summary>
    public partial class ChargeEdit : UserControl, DynaUserControl
    {
        public ChargeEdit()
        {
            InitializeComponent();
        }

        public ChargeEdit(IEditableListViewModel<ChargeModel, Charge> editableListViewModel, ChargeModel model)
        {
            // The context is set before InitializeComponent so the XAML bindings resolve against
            // this view model as soon as they are created.
            DataContext = new ChargeEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }

        /// <summary>
        /// This overload accepts the inner editable list base class instead of the interface and
        /// keeps the same order of steps.
        /// </summary>
        public ChargeEdit(BaseInnerEditableListViewModel<ChargeModel, Charge> innerEditableListViewModel, ChargeModel entityModel)
        {
            DataContext = new ChargeEditViewModel(innerEditableListViewModel, entityModel);

            InitializeComponent();
        }
    }
}
