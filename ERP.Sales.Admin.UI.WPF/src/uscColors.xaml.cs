/*
 * A user control that adds its Loaded handler once at construction and, when the colour button is
 * clicked, reads the clicked button's content as text. Any exception raised while doing so is
 * shown to the user in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Interaction logic for uscColors.xaml
    /// </summary>
    public partial class uscColors : UserControl
    {
        public uscColors()
        {
            InitializeComponent();
            SubscribeToEvents();
        }

        bool EventsSubscribed;
        private void SubscribeToEvents()
        {
            // The flag makes repeated calls add the Loaded handler only once, so it does not run
            // twice per load.
            if (EventsSubscribed)
                return;
            EventsSubscribed = true;
            this.Loaded += new RoutedEventHandler(uscColors_Loaded);
        }

        bool _loaded = true;

        private void uscColors_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        private void btnCambiarColor_Click(object sender, RoutedEventArgs e)
        {
            try {
          
                // The sender is cast to Button, so a null Content or a non-Button sender throws
                // here and the catch below reports it.
                string color = (((Button)sender).Content).ToString();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
