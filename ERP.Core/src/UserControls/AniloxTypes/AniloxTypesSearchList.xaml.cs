/*
 * A search list of anilox types. The parameterless constructor only loads the XAML and leaves the
 * data context to the host.
 */
using ERP.Database;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.AniloxTypes;
using System.Windows.Controls;
using ERP.Core.Models;

namespace ERP.Core.UserControls.AniloxTypes
{
    public partial class AniloxTypesSearchList : UserControl, DynaUserControl
    {
        public AniloxTypesSearchList()
        {
            this.InitializeComponent();
        }

        public AniloxTypesSearchList(AniloxTypeModel aniloxTypeModel, bool shouldPaginate = true, string dialogHostIdentifier = "SearchList_DialogHost", DynaWindow window = null)
        {
            // Only the entity id and the window reach the view model, so aniloxTypeModel and its
            // Entity must not be null.
            this.DataContext = new AniloxTypesSearchListViewModel(aniloxTypeModel.Entity.Id, window);
            this.InitializeComponent();
        }
    }
}
