using System;
using System.Windows;
using System.Windows.Controls;
using Fennetix.Common.Controls.WPF;
using ERP.Sales.Mobile.ViewModels;
using ERP.Sales.Mobile;
using ERP.DAL.Mobile.Repositories;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Interaction logic for uscSynchronizationMobileSales.xaml
    /// </summary>
    public partial class uscSynchronizationMobileSales : UserControl
    {
        public uscSynchronizationMobileSales()
        {
            InitializeComponent();
        }

        private SynchronizationViewModel VM;
        private UnitOfWorkSL UOW;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // As the mobile application builds it: a new unit of work over the local database and
            // the sales service of the licence that signed in.
            UOW = AppHelper.App.UOWGenerator.Create();
            VM = new SynchronizationViewModel(UOW, AppHelper.App.CreateSalesModel(), new SalesSettings(AppHelper.App.AppSettingsService), AppHelper.App.Settings.CodDispositivo, System.Threading.SynchronizationContext.Current);
            VM.Messaging = new MessagingService(MainWindow.Current.prog);
        }

        /// <summary>
        /// This is async void. An exception from SyncSequential surfaces on the dispatcher rather
        /// than being returned to a caller.
        /// </summary>
        private async void btnSyncseq_Click(object sender, RoutedEventArgs e)
        {
            await VM.SyncSequential();
        }

        private async void btnSyncSim_Click(object sender, RoutedEventArgs e)
        {
            await VM.SyncParalell();
        }
    }
}
