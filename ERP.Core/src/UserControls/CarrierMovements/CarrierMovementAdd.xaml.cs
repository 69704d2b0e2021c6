/*
 * Code-behind that loads the XAML and, with a model and an async callback, binds the control to an
 * add view model holding both.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels.CarrierMovements;
using System.Threading.Tasks;
using System;

namespace ERP.Core.UserControls.CarrierMovements
{
    /// <summary>
    /// Interaction logic for CarrierMovementAdd.xaml
    /// </summary>
    public partial class CarrierMovementAdd : UserControl, DynaUserControl
    {
        public CarrierMovementAdd()
        {
            InitializeComponent();
        }

        public CarrierMovementAdd(CarrierMovementModel model, Func<Task> updateCarrierMovements)
        {
            // The callback is passed on as is; this control never calls it.
            DataContext = new CarrierMovementAddViewModel(model, updateCarrierMovements);
            InitializeComponent();
        }
    }
}
