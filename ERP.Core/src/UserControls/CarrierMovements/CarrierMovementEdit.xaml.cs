/*
 * Code-behind that loads the edit form's XAML and, with a movement id and an async callback, binds
 * it to an edit view model built from both.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.CarrierMovements;
using System.Threading.Tasks;
using System;

namespace ERP.Core.UserControls.CarrierMovements
{
    /// <summary>
    /// Interaction logic for CarrierMovementEdit.xaml
    /// </summary>
    public partial class CarrierMovementEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so the control uses one set in markup or inherited from its parent.
        /// </summary>
        public CarrierMovementEdit()
        {
            InitializeComponent();
        }
        
        public CarrierMovementEdit(int carrierMovementId, Func<Task> updateCarreirMovementsList)
        {
            DataContext = new CarrierMovementEditViewModel(carrierMovementId, updateCarreirMovementsList);
            InitializeComponent();
        }
    }
}
