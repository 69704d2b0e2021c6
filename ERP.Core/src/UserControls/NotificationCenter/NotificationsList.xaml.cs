/*
 * Notification list view whose code-behind only loads its markup.
 */
namespace ERP.Core.UserControls.NotificationCenter;

public partial class NotificationsList
{
    public NotificationsList()
    {
        InitializeComponent();
    }
}
