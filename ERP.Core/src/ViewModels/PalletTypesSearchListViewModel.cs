/*
 * Search list for pallet types, built on the shared search-list base that supplies paging,
 * filtering, selection and window handling. InitializeViewModel sets up a filter view model whose
 * callback reruns Filter, together with a query over all pallet types that loads their quality and
 * a sorter over five fields. The paginator built from these drives list loading, and Sort reorders
 * the same paginator and rebuilds the list. Open shows an existing pallet type in an edit or view
 * window by id. Add opens an add window for a new model and, through the window callback, reports
 * and selects the new id.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PalletTypes;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    #region BaseSearchListViewModel
    public class PalletTypesSearchListViewModel : BaseSearchListViewModel<PalletTypeModel, PalletType>
    {
        /// <summary>
        /// Only marks that Dispose has run; this class holds nothing else to release.
        /// </summary>
        private bool disposedValue;

        #region Filter

        public override List<string> MenuItems
        {
            get
            {
                // A fresh list is returned on every read, naming the single view this search list
                // offers in its menu.
                return new List<string>()
                {
                    "ERP.Core.UserControls.PalletTypeView.PalletTypesViewList"
                };
            }
        }
        #endregion

        #region Constructor & destructors

        public PalletTypesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public PalletTypesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }
        #endregion

        #region Methods
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The filter view model calls back into Filter whenever its criteria are applied, so
            // filtering goes through the base class's query pipeline.
            FilterViewModel = new PalletTypesFilterViewModel(() =>
            {
                #pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
                Filter();
                #pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void
            });
            // Loads each pallet type's PalletTypeQuality with it, which the last sortable field
            // reads for its Code.
            List<string> thenIncludes = new List<string>() { "PalletTypeQuality" };
            IQueryBuilder<PalletType> queryBuilder = new QueryBuilder<PalletType>(DbContext.PalletTypes, null, null, null, thenIncludes);
            // A where clause that is always true, so the default query matches every pallet type.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<PalletType>> sortableFields = new List<SortableField<PalletType>>()
            {
                new SortableField<PalletType>(entity => entity.Code, 1),
                new SortableField<PalletType>(entity => entity.Description1),
                new SortableField<PalletType>(entity => entity.Description2),
                new SortableField<PalletType>(entity => entity.Description3),
                new SortableField<PalletType>(entity => entity.PalletTypeQuality.Code)
            };

            // The sorter holds the five sortable fields; Sort changes their direction in this
            // sorter.
            Sorter<PalletType> sorter = new Sorter<PalletType>(sortableFields);

            this.Paginator = new Paginator<PalletType>(queryBuilder, 5, 7, sorter);
        }

        public override PalletTypeModel ModelBuilder(PalletType entity)
        {
            return new PalletTypeModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            PalletTypesSearchList PalletTypesSearchListUserControl = new PalletTypesSearchList() { DataContext = this };

            return new SearchListWindow(PalletTypesSearchListUserControl);
        }

        /// <summary>
        /// Executes when the viewModel is no longer needed
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public override void Sort(SortableField<PalletType> sortableField)
        {
            // Sets the chosen field's sort direction, then rebuilds the current list through
            // ModelBuilder with the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        public override void Open(PalletTypeModel model, bool canEdit)
        {
            DynaWindow window = null;
            PalletTypeEdit userControl = new PalletTypeEdit(null, model.Entity.Id);
            // The same edit control is shown either way; canEdit only selects the edit or the view
            // window around it.
            if (canEdit)
            {
                window = new EditWindow(userControl);
            }
            else
            {
                window = new ViewWindow(userControl);
            }
            window.WindowState = System.Windows.WindowState.Maximized;
            window.SizeToContent = System.Windows.SizeToContent.Manual;
            WindowsManager.OpenWindow(window, "PalletType.PalletTypeEdit.Title.Label");
        }

        public override void Add()
        {
            // Starts from an empty PalletType entity; the add control fills it in.
            using (PalletTypeModel palletTypeModel = new PalletTypeModel(new ERP.Database.PalletType()))
            {
                PalletTypeAdd palletTypeAdd = new PalletTypeAdd(null, palletTypeModel);
                AddWindow window = new AddWindow(palletTypeAdd);
                // The callback passed to OpenWindow sends the new entity's id to AfterAdd and
                // selects that row in the list.
                WindowsManager.OpenWindow(window, "PalletType.PalletTypeAdd.Title.Label", () =>
                {
                    AfterAdd?.Invoke(palletTypeModel.Entity.Id);
                    SetSelectedModel(palletTypeModel.Entity.Id);
                });
            }
        }
        #endregion
    }
    #endregion
}
