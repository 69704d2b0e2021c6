/*
 * Code-behind with two ways to build the edit control: take a view model built by the caller, or
 * create one from an id and a save callback.
 */
using System;
using ERP.Core.ViewModels.Prototypes;
using MaterialDesignThemes.Wpf;
using System.Threading.Tasks;

namespace ERP.Core.UserControls.Prototypes
{
    /// <summary>
    /// Interaction logic for PrototypeEdit.xaml
    /// </summary>
    public partial class PrototypeEdit
    {
        public PrototypeEdit(PrototypeEditViewModel prototypeEditViewModel)
        {
            DataContext = prototypeEditViewModel;
            InitializeComponent();
        }

        /// <summary>
        /// The onSave callback goes to the view model unchanged.
        /// </summary>
        public PrototypeEdit(int id, Func<Task> onSave)
        {
            DataContext = new PrototypeEditViewModel(id, onSave);
            InitializeComponent();
        }
    }
}
