/*
 * Code-behind for the users search list. Each of its two constructors only calls
 * InitializeComponent and sets no data context in this class.
 */
using System.Windows.Controls;
using ERP.Core.Models;

namespace ERP.Core.UserControls.Users
{
    /// <summary>
    /// Lógica de interacción para UsersSearchList.xaml
    /// </summary>
    public partial class UsersSearchList : UserControl, DynaUserControl
    {
        public UsersSearchList()
        {
            this.InitializeComponent();
        }

        public UsersSearchList(UserModel userModel, bool shouldPaginate = true,
            string dialogHostIdentifier = "SearchList_DialogHost")
        {
            this.InitializeComponent();
        }
    }
}
