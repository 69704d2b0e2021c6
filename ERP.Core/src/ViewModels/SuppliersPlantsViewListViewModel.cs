/*
 * Supplier plants list sorted by SupplierId, with a combo box view model for pallet services. The
 * constructor builds the query, the sorter and the Paginator but does not call BuildList. Filter,
 * ChangePage and Sort are empty. The only override with behavior is the culture handler, which
 * refreshes the translated text of the combo box items.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class SuppliersPlantsViewListViewModel : BaseViewListViewModel<SupplierPlantModel, SupplierPlant>
    {
        #region Properties
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> PalletServicesComboBoxViewModel { get; set; }
        #endregion

        public SuppliersPlantsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Created first in the constructor, so the culture handler below finds a non-null
            // combo box.
            PalletServicesComboBoxViewModel = new ComboBoxItemsListViewModel("PalletServices", "Name");

            IQueryBuilder<SupplierPlant> queryBuilder = new QueryBuilder<SupplierPlant>(DbSet);

            ISorter<SupplierPlant> sorter = new Sorter<SupplierPlant>(new List<SortableField<SupplierPlant>>
            {
                new SortableField<SupplierPlant>(entity => entity.SupplierId, 1, 0),
            });

            Paginator = new ERP.Domain.Components.Paginator.Paginator<SupplierPlant>(queryBuilder, 15, 7, sorter);
        }

        public override SupplierPlantModel ModelBuilder(SupplierPlant entity)
        {
            return new SupplierPlantModel(entity);
        }

        public override void Filter()
        {
        }

        public override void ChangePage(ERP.Domain.Components.Paginator.Page page)
        {
        }

        public override void Sort(SortableField<SupplierPlant> sortableField)
        {
        }

        /// <summary>
        /// On a culture change, each combo box item raises PropertyChanged for "Translated" so
        /// bindings reread its translated text; the plant list itself is not refreshed.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            foreach (ComboBoxItemModel model in PalletServicesComboBoxViewModel.ModelsList)
            {
                model.NotifyPropertyChanged("Translated");
            }
        }
    }
}
