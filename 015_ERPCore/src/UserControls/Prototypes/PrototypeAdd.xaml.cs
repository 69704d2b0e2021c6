using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using ERP.Core.ViewModels;
using ERP.Database.Models;
using System.Windows;
using ERP.Core.Utilities;
using ERP.Core.ViewModels.Views.Commons;
using MaterialDesignThemes.Wpf;
using ERP.Core.Dialogs.Messages;
using ERP.Core.UserControls.Styles.Components.Forms.Fields;
using ERP.Core.ViewModels.Views;
using MongoDB.Driver;
using ERP.Core.Models;
using ERP.Core.UserControls.SubViews;
using ERP.Domain.Models;
using ERP.Core.ViewModels.Prototypes;
using ERP.Core.ViewModels.SubViews.Prototypes;
using ERP.Core.Services.Forms;

namespace ERP.Core.UserControls.Prototypes
{
    /// <summary>
    /// Lógica de interacción para PrototypeAdd.xaml
    /// </summary>
    public partial class PrototypeAdd : UserControl
    {
        /// <summary>
        /// onSave is handed to the new view model. The second argument is passed as true.
        /// </summary>
        public PrototypeAdd(Func<Task> onSave)
        {
            DataContext = new PrototypeAddViewModel(onSave,true);

            InitializeComponent();
        }
        /// <summary>
        /// This reuses a view model the caller already owns, so the caller keeps any state entered
        /// through this form.
        /// </summary>
        public PrototypeAdd(PrototypeAddViewModel prototypeAddViewModel)
        {
            DataContext = prototypeAddViewModel;
            
            InitializeComponent();
        }
    }
}
