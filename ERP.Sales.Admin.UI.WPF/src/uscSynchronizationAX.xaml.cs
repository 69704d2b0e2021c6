/*
 * A synchronisation panel that reports progress through a MessagingService built on the prog2
 * control. The sequential button shows the loading indicator, waits five seconds and hides it
 * again.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Fennetix.Common.Controls.WPF;
using ERP.Sales.Mobile.ViewModels;
using ERP.Sales.Mobile;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Interaction logic for uscSynchronizationAX
    /// </summary>
    public partial class uscSynchronizationAX : UserControl
    {
        public uscSynchronizationAX()
        {
            InitializeComponent();
            Messaging = new MessagingService(prog2);
        }
        MessagingService Messaging;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private async void btnSyncseq_Click(object sender, RoutedEventArgs e)
        {
            Messaging.ShowLoading("");
            // The await frees the UI thread during the wait; each click starts its own five-second
            // cycle.
            await Task.Delay(5000);
            Messaging.HideLoading();
        }

        private void btnSyncSim_Click(object sender, RoutedEventArgs e)
        { 
        }
    }
}
