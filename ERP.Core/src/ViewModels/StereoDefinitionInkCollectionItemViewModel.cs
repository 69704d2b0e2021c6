/*
 * Wraps one ink row of a stereo definition for editing. It exposes three lazily created product
 * pickers and three coverage inputs that exclude each other. Each picker is built on first read,
 * starting from the row's current id, and restricted to one product type: color products, printing
 * plates or cliché products. Its selection callback writes the chosen id back onto the row entity.
 * The color picker can also add products, and it selects a new one only when that product's
 * material is of color type. A nonzero value entered in any coverage setter clears the other two,
 * and every setter notifies all three so bound fields refresh together.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.StereoDefinitionInks;
using ERP.Database;
using System.Linq;
using System.Runtime.CompilerServices;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionInkCollectionItemViewModel : BaseCollectionItemViewModel<StereoDefinitionInkModel, StereoDefinitionInk>
    {
        /// <summary>
        /// Backing fields for the pickers stay null until their property is first read, and the
        /// same instance is then returned for the life of this item.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductsSearchListViewModel _printingPlatesSearchListViewModel;
        private ProductsDynaSearchListViewModel _stereoProductsSearchListViewModel;

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    var colorProductTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Color;

                    // The picker starts from the row's current ProductId.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                    // Every search is restricted to products whose group's material has the color
                    // product type. The id sits in a local, so the query compares against that
                    // captured value.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == colorProductTypeId);
                    _productsSearchListViewModel.isAddEnabled = true;

                    // After a product is added through the picker, its id is checked in a fresh
                    // context. The product is selected only if it has a group, the group's
                    // MaterialId is nonzero, the material is not deleted and its type is color. An
                    // id of 0 or null, or a failed check, leaves the current selection unchanged.
                    _productsSearchListViewModel.AfterAdd = insertedId =>
                    {
                        if (!MathExtensions.IsNullOrZero(insertedId))
                        {
                            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                ProductModel product = new ProductModel(insertedId, dbContext);
                                if (product.ProductGroup != null && !MathExtensions.IsNullOrZero(product.ProductGroup.MaterialId))
                                {
                                    // FirstOrDefault yields 0 when no undeleted material matches,
                                    // and the next check treats 0 as no type.
                                    int productType = dbContext.Materials.Where(x => !x.IsDeleted && x.Id == product.ProductGroup.MaterialId).Select(x => x.ProductTypeId).FirstOrDefault();
                                    if (!MathExtensions.IsNullOrZero(productType) && productType == colorProductTypeId)
                                    {
                                        _productsSearchListViewModel.SetSelectedModel(insertedId);
                                    }
                                }
                            }
                        }
                    };

                    // Clearing the picker sets ProductId to 0, whereas the other two pickers clear
                    // their ids to null. A different product copies its id, and picking the same
                    // id again assigns nothing.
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

        public ProductsSearchListViewModel PrintingPlatesSearchListViewModel
        {
            get
            {
                if (_printingPlatesSearchListViewModel == null)
                {
                    // The printing-plate type id is read from application settings, while the
                    // color and cliché type ids come from ComboBoxItems constants.
                    var printingPlateProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:PrintingPlate");

                    // PrintingPlateId is nullable, so a row without a plate starts the picker at
                    // id 0.
                    _printingPlatesSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.PrintingPlateId ?? 0, Window);
                    _printingPlatesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == printingPlateProductTypeId);
                    _printingPlatesSearchListViewModel.OnSelectedModelChanged = productModel =>
                    {
                        if (productModel == null)
                        {
                            Model.Entity.PrintingPlateId = null;
                            return;
                        }

                        if (productModel.Entity.Id != Model.Entity.PrintingPlateId)
                            Model.Entity.PrintingPlateId = productModel.Entity.Id;
                    };
                }

                return _printingPlatesSearchListViewModel;
            }
        }

        /// <summary>
        /// The percentage is read and written through the model's GetCoverage and SetCoverage, not
        /// through the entity field directly. For example, entering 15 nulls both SheetCoverageCmq
        /// and PieceCoverageCmq, while entering 0 or null leaves them as they were.
        /// </summary>
        public decimal? Coverage_perc
        {
            get { return Model.GetCoverage(); }
            set
            {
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

        /// <summary>
        /// A nonzero entry nulls Coverage and PieceCoverageCmq, so the latest nonzero coverage
        /// input is the one kept. All three names are notified because the other two may have just
        /// been cleared.
        /// </summary>
        public decimal? SheetCoverage_cmq
        {
            get { return Model.Entity.SheetCoverageCmq; }
            set
            {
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

        /// <summary>
        /// This setter mirrors the sheet setter: a nonzero piece value nulls Coverage and
        /// SheetCoverageCmq.
        /// </summary>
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
        /// The cliché picker uses the dynamic search list and filters on the product's own
        /// ProductTypeId, not on ProductGroup.Material.
        /// </summary>
        public ProductsDynaSearchListViewModel StereoProductsSearchListViewModel
        {
            get
            {
                if (_stereoProductsSearchListViewModel == null)
                {
                    var _clicheProductTypeId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;

                    _stereoProductsSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.StereoProductId ?? 0, Window, true);
                    _stereoProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == _clicheProductTypeId);
                    // This callback receives the product itself and reads product.Id, while the
                    // other pickers receive a model and read Entity.Id. A null product clears
                    // StereoProductId.
                    _stereoProductsSearchListViewModel.OnSelectedModelChanged = product =>
                    {

                        if (product == null)
                        {
                            Model.Entity.StereoProductId = null;
                            return;
                        }

                        if (product.Id != Model.Entity.StereoProductId)
                            Model.Entity.StereoProductId = product.Id;
                    };
                }

                return _stereoProductsSearchListViewModel;
            }
        }

        /// <summary>
        /// The owning editable list is passed to the base, which the paint item's constructor does
        /// not do.
        /// </summary>
        public StereoDefinitionInkCollectionItemViewModel(StereoDefinitionInkModel model, DynaWindow window, ErpDatabaseContainer dbContext, StereoDefinitionInksInnerEditableListViewModel sourceEditableList) : base(model, window, dbContext,  sourceEditableList)
        {
        }

    }
}
