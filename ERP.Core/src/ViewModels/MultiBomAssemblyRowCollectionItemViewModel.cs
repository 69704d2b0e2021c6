/*
 * A row view model for a multi-BOM assembly whose product search is limited to products linked to
 * the current multi-BOM. Allowed products are the materials of the assembly's routing, the
 * materials in the routings of the BOM's non-deleted components, and products whose BomId belongs
 * to one of the multi-BOM's non-deleted components. The father and multi-BOM models come from the
 * constructor, and the ID properties read them.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class MultiBomAssemblyRowCollectionItemViewModel : BaseCollectionItemViewModel<MultiBomAssemblyRowModel, MultiBomAssemblyRow>
    {
        #region Fields

        private ProductsDynaSearchListViewModel _bomsDynaSearchListViewModel;

        #endregion

        #region Properties

        /// <summary>
        /// Rebuilt on each read; skips deleted components, components without a routing, deleted
        /// materials, and materials whose ProductId is 0.
        /// </summary>
        private List<int> ProductIds => MultiBomModel.BomModel.Entity
              .BomComponents.Where(x => !x.IsDeleted)
              .Where(x => x.BomRoutingId != null || x.BomRouting != null)
              .SelectMany(x => x.BomRouting.BomRoutingMaterials).Where(x => !x.IsDeleted).Where(x => x.ProductId != 0).Select(y => y.ProductId).ToList();

        private List<int> AssemblyProductIds => FatherModel.BomRoutingModel.Entity
              .BomRoutingMaterials.Where(x => !x.IsDeleted).Where(x => x.ProductId != 0).Select(y => y.ProductId).ToList();

        private List<int> BomIds => MultiBomModel.Entity
              .MultiBomComponents.Where(y => !y.IsDeleted).Select(y => y.BomId).ToList();

        public ProductsDynaSearchListViewModel BomsDynaSearchListViewModel
        {
            get
            {
                if (_bomsDynaSearchListViewModel == null)
                {
                    _bomsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    // The expression reads these properties through this, so the ID lists reflect
                    // the models when the search is evaluated, not when the filter is added.
                    _bomsDynaSearchListViewModel.DefaultWhereExpressions.Add((Expression<Func<ProductDynaSearchItem, bool>>)(x => AssemblyProductIds.Contains(x.Id) || ProductIds.Contains(x.Id) || x.BomId != null && BomIds.Contains(x.BomId.Value)));
                    // Add permission is given to the search list directly rather than taken from
                    // the user.
                    _bomsDynaSearchListViewModel.CanAddPermission = true;
                }
                return _bomsDynaSearchListViewModel;
            }
        }

        public MultiBomAssemblyModel FatherModel { get; set; }
        public MultiBomModel MultiBomModel { get; set; }

        #endregion

        public MultiBomAssemblyRowCollectionItemViewModel(MultiBomAssemblyRowModel model, DynaWindow window, ErpDatabaseContainer dbContext, MultiBomModel multiBomModel, MultiBomAssemblyModel fatherModel) : base(model, window, dbContext)
        {
            // Both models must be set before the search list is used, because its filter reads
            // them.
            FatherModel = fatherModel;
            MultiBomModel = multiBomModel;
        }
    }
}
