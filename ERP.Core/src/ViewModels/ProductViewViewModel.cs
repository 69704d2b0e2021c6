/*
 * Holds the detail view model for a product, exposing eight lookup lists: quality, cutter and six
 * colours. Each getter builds its list only when the backing field is null, from the entity held
 * by Model and the inherited Window, and then caches it. Because the lists are built lazily, each
 * list's starting value is whatever the entity holds at that first read, not at construction. A
 * list that has already been built does not follow later changes to the entity. Each setter
 * replaces the cached list, and setting null makes the next read rebuild it from current entity
 * values.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Product detail view model that offers lazily built lookup lists for quality, cutter and the
    /// six colours, each starting from the current value on the entity.
    /// </summary>
    public class ProductViewViewModel : BaseViewViewModel<ProductModel, Product>
    {
        #region Properties

        /// <summary>
        /// Null until the getter first runs or the setter assigns it.
        /// </summary>
        private QualitiesSearchListViewModel _qualitiesSearchListViewModel;
        public QualitiesSearchListViewModel QualitiesSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel == null)
                {
                    // GetValueOrDefault passes 0 when the product has no quality, so the list
                    // opens with nothing selected.
                    _qualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model.Entity.QualityId.GetValueOrDefault(), Window);
                }
                return _qualitiesSearchListViewModel;
            }
            // Assigning null clears the cache. For example, after QualityId changes from 3 to 7,
            // setting null and then reading builds a list that starts at 7.
            set
            {
                _qualitiesSearchListViewModel = value;
            }
        }

        /// <summary>
        /// The cutter and colour lists share a type but each has its own field and instance, so
        /// resetting one leaves the others cached.
        /// </summary>
        private ProductsSearchListViewModel _cuttersSearchListViewModel;
        public ProductsSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                // QualityId and CutterId are checked only on this first build, so a cutter changed
                // afterwards stays unseen until the field is reset.
                if (_cuttersSearchListViewModel == null)
                {
                    // Requires ProductTechnicalData to be loaded, and passes 0 when no cutter is
                    // set.
                    _cuttersSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductTechnicalData.CutterId.GetValueOrDefault(), Window);
                }
                return _cuttersSearchListViewModel;
            }
            set
            {
                _cuttersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Color1 to Color6 follow one pattern, each reading its own navigation property and
        /// caching its own list.
        /// </summary>
        private ProductsSearchListViewModel _color1SearchListViewModel;

        public ProductsSearchListViewModel Color1SearchListViewModel
        {
            get
            {
                // ProductTechnicalData is dereferenced before the colour is null-checked, so a
                // missing ProductTechnicalData throws here just as it does for the cutter.
                if (_color1SearchListViewModel == null)
                {
                    // Passes 0 when the product has no first colour, so the list opens with nothing
                    // selected. The same holds for Color2 to Color6.
                    _color1SearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductTechnicalData.Color1 == null ? 0 : Model.Entity.ProductTechnicalData.Color1.Id, Window);
                }
                return _color1SearchListViewModel;
            }
            set
            {
                _color1SearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _color2SearchListViewModel;

        public ProductsSearchListViewModel Color2SearchListViewModel
        {
            get
            {
                // Unlike CutterId, the colour is a referenced object rather than a nullable key,
                // so its Id is read through the reference.
                if (_color2SearchListViewModel == null)
                {
                    _color2SearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductTechnicalData.Color2 == null ? 0 : Model.Entity.ProductTechnicalData.Color2.Id, Window);
                }
                return _color2SearchListViewModel;
            }
            set
            {
                _color2SearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _color3SearchListViewModel;

        public ProductsSearchListViewModel Color3SearchListViewModel
        {
            get
            {
                // A colour set to null on the entity after this list was built does not clear the
                // selection in the cached list.
                if (_color3SearchListViewModel == null)
                {
                    _color3SearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductTechnicalData.Color3 == null ? 0 : Model.Entity.ProductTechnicalData.Color3.Id, Window);
                }
                return _color3SearchListViewModel;
            }
            set
            {
                _color3SearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _color4SearchListViewModel;

        public ProductsSearchListViewModel Color4SearchListViewModel
        {
            get
            {
                if (_color4SearchListViewModel == null)
                {
                    _color4SearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductTechnicalData.Color4 == null ? 0 : Model.Entity.ProductTechnicalData.Color4.Id, Window);
                }
                return _color4SearchListViewModel;
            }
            set
            {
                _color4SearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _color5SearchListViewModel;

        public ProductsSearchListViewModel Color5SearchListViewModel
        {
            get
            {
                if (_color5SearchListViewModel == null)
                {
                    // If Color5 holds a product whose Id is 12, the list starts at 12; if Color5
                    // is null, it starts at 0.
                    _color5SearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductTechnicalData.Color5 == null ? 0 : Model.Entity.ProductTechnicalData.Color5.Id, Window);
                }
                return _color5SearchListViewModel;
            }
            set
            {
                _color5SearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _color6SearchListViewModel;

        public ProductsSearchListViewModel Color6SearchListViewModel
        {
            get
            {
                if (_color6SearchListViewModel == null)
                {
                    // Color6 is the last of the six, and it is built and cached independently of
                    // the other five.
                    _color6SearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductTechnicalData.Color6 == null ? 0 : Model.Entity.ProductTechnicalData.Color6.Id, Window);
                }
                return _color6SearchListViewModel;
            }
            set
            {
                // Replaces the cached list; the new value is returned as-is by later reads until
                // it is set again.
                _color6SearchListViewModel = value;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The list view model passed in is handed to the base class, and each lookup list is built
        /// from Model on its first read, not here.
        /// </summary>
        public ProductViewViewModel(IViewListViewModel<ProductModel, Product> viewListViewModel, ProductModel model) : base(viewListViewModel, model) { }
        #endregion
    }


}
