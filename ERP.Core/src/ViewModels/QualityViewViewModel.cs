/*
 * Backs the view screen for one quality. The constructor creates the paper-type and
 * flute-definition list models, each with false. The product search list is created only on first
 * read, seeded with the quality's product id and the view's Window, and it can also be replaced
 * through its setter.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.ViewModels.Base;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Windows;
using System.Data.Entity;
using ERP.Core.Interfaces.ViewModels;

namespace ERP.Core.ViewModels
{
    public class QualityViewViewModel : BaseViewViewModel<QualityModel, Quality>
    {

        private ProductsSearchListViewModel _productsSearchListViewModel;

        public PaperTypesEditableListViewModel PaperTypesEditableListViewModel { get; set; }
        public FluteDefinitionsEditableListViewModel FluteDefinitionsEditableListViewModel { get; set; }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Created only on the first read, and after that the same instance is returned
                // until the setter replaces it.
                if (_productsSearchListViewModel == null)
                {
                    // A quality with no product id passes 0, the default of the nullable value.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId.GetValueOrDefault(), Window);
                }

                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        public QualityViewViewModel(IViewListViewModel<QualityModel, Quality> viewListViewModel, QualityModel model) : base(viewListViewModel, model)
        {

            // Both lists are created once per view model, before the screen uses them.
            PaperTypesEditableListViewModel = new PaperTypesEditableListViewModel(false);

            FluteDefinitionsEditableListViewModel = new FluteDefinitionsEditableListViewModel(false);

        }
    }
}
