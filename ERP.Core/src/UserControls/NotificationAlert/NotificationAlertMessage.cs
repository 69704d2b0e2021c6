/*
 * Binds its XAML straight to the ERP.Database.Note passed to the constructor, which becomes the
 * data context with no view model in between.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;

namespace ERP.Core.UserControls.NotificationAlert
{
    /// <summary>
    /// Logica di interazione per NotificationAlertMessage
    /// </summary>
    public partial class NotificationAlertMessage : UserControl
    {
        public NotificationAlertMessage(ERP.Database.Note note)
        {
            DataContext = note;
            InitializeComponent();
        }
    }
}
