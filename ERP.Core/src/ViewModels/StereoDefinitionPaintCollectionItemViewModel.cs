/*
 * Wraps one paint row of a stereo definition for editing, using the same ink model and entity as
 * the ink item but with a single product picker limited to paint products. The picker is created
 * on first read from the row's ProductId, and it can add products. It selects a newly added
 * product only when that product's material is of paint type, and it writes every selection back
 * to ProductId. The three coverage setters keep only the latest nonzero coverage input, clearing
 * the other two and notifying all three bindings.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.Linq;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionPaintCollectionItemViewModel : BaseCollectionItemViewModel<StereoDefinitionInkModel, StereoDefinitionInk>
    {
        /// <summary>
        /// The field stays null until ProductsSearchListViewModel is first read, and the same
        /// picker is returned afterwards.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    var paintProductTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Paint;

                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                    // Searches are restricted to products whose group's material has the paint
                    // product type, captured from a local.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == paintProductTypeId);
                    _productsSearchListViewModel.isAddEnabled = true;

                    // For example, adding a product whose group material is of paint type selects
                    // it at once. A product with no group, a MaterialId of 0, a deleted material
                    // or a non-paint type is still added but left unselected.
                    _productsSearchListViewModel.AfterAdd = insertedId =>
                    {
                        if (!MathExtensions.IsNullOrZero(insertedId))
                        {
                            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                ProductModel product = new ProductModel(insertedId, dbContext);
                                if (product.ProductGroup != null && !MathExtensions.IsNullOrZero(product.ProductGroup.MaterialId))
                                {
                                    // Deleted materials are excluded, and FirstOrDefault returns 0
                                    // when none match, which fails the next check.
                                    int productType = dbContext.Materials.Where(x => !x.IsDeleted && x.Id == product.ProductGroup.MaterialId).Select(x => x.ProductTypeId).FirstOrDefault();
                                    if (!MathExtensions.IsNullOrZero(productType) && productType == paintProductTypeId)
                                    {
                                        _productsSearchListViewModel.SetSelectedModel(insertedId);
                                    }
                                }
                            }
                        }
                    };

                    // A null selection sets ProductId to 0. A different product copies its id, and
                    // the same id is not reassigned.
                    _productsSearchListViewModel.OnSelectedModelChanged = productModel =>
                    {
                        if (productModel == null)
                        {
                            Model.Entity.ProductId = 0;
                            return;
                        }

                        if (productModel.Entity.Id != Model.Entity.ProductId)
                            Model.Entity.ProductId = productModel.Entity.Id;
                    };
                }

                return _productsSearchListViewModel;
            }
        }

        public decimal? Coverage_perc
        {
            get { return Model.GetCoverage(); }
            set
            {
                // Only a nonzero percentage clears the two other coverage values; 0 or null keeps
                // them.
                Model.SetCoverage(value);
                if (!value.IsNullOrZero())
                {
                    Model.Entity.SheetCoverageCmq = null;
                    Model.Entity.PieceCoverageCmq = null;
                }
                NotifyPropertyChanged(nameof(Coverage_perc));
                NotifyPropertyChanged(nameof(SheetCoverage_cmq));
                NotifyPropertyChanged(nameof(PieceCoverage_cmq));
            }
        }

        public decimal? SheetCoverage_cmq
        {
            get { return Model.Entity.SheetCoverageCmq; }
            set
            {
                // A nonzero sheet value nulls the percentage and the piece value. The piece setter
                // below does the same to the percentage and the sheet value.
                Model.Entity.SheetCoverageCmq = value;
                if (!value.IsNullOrZero())
                {
                    Model.Entity.Coverage = null;
                    Model.Entity.PieceCoverageCmq = null;
                }

                NotifyPropertyChanged(nameof(Coverage_perc));
                NotifyPropertyChanged(nameof(SheetCoverage_cmq));
                NotifyPropertyChanged(nameof(PieceCoverage_cmq));
            }
        }

        public decimal? PieceCoverage_cmq
        {
            get { return Model.Entity.PieceCoverageCmq; }
            set
            {
                Model.Entity.PieceCoverageCmq = value;
                if (!value.IsNullOrZero())
                {
                    Model.Entity.Coverage = null;
                    Model.Entity.SheetCoverageCmq = null;
                }

                NotifyPropertyChanged(nameof(Coverage_perc));
                NotifyPropertyChanged(nameof(PieceCoverage_cmq));
                NotifyPropertyChanged(nameof(SheetCoverage_cmq));
            }
        }

        /// <summary>
        /// No owning editable list is passed to the base constructor here, unlike the ink item.
        /// </summary>
        public StereoDefinitionPaintCollectionItemViewModel(StereoDefinitionInkModel model, DynaWindow window, ErpDatabaseContainer dbContext) : base(model, window, dbContext)
        {
        }
    }
}
