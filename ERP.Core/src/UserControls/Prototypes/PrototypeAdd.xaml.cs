/*
 * Hosts the prototype creation form, bound either to a new PrototypeAddViewModel built around a
 * save callback or to a view model supplied by the caller.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using ERP.Core.ViewModels;
using System.Windows;
using MaterialDesignThemes.Wpf;
using MongoDB.Driver;
using ERP.Core.Models;
using ERP.Core.ViewModels.Prototypes;

namespace ERP.Core.UserControls.Prototypes
{
    /// <summary>
    /// Lógica de interacción para PrototypeAdd.xaml
    /// </summary>
    public partial class PrototypeAdd : UserControl
    {
        public PrototypeAdd(Func<Task> onSave)
        {
            DataContext = new PrototypeAddViewModel(onSave,true);

            InitializeComponent();
        }
        /// <summary>
        /// Uses the caller's view model as is, so the caller keeps the same instance and its state.
        /// </summary>
        public PrototypeAdd(PrototypeAddViewModel prototypeAddViewModel)
        {
            DataContext = prototypeAddViewModel;
            
            InitializeComponent();
        }
    }
}
