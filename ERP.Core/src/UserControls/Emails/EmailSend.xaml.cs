using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace ERP.Core.UserControls.Emails
{
    /// <summary>
    /// Interaction logic for EmailSend.xaml
    /// </summary>
    public partial class EmailSend : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EmailSend()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for data context
        /// </summary>
        /// <param name="emailModel">Email model</param>
        public EmailSend(EmailModel emailModel)
        {
            // The e-mail model is wrapped in the send view model before InitializeComponent, so
            // fields bind to its values from the start.
            DataContext = new EmailSendViewModel(emailModel);
            InitializeComponent();
        }

    }
}
