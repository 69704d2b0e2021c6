/*
 * Drives the anilox type search list. InitializeViewModel builds a paged, sorted query over
 * DbContext.AniloxTypes, and ModelBuilder wraps each fetched entity in an AniloxTypeModel. The
 * filter view model is created on first use, and its callback runs this list's Filter. Open and
 * Add show the edit, view or add screens in separate windows through WindowsManager, and
 * GetSearchListWindow hosts the list control with this instance as its data source.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.AniloxTypes;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Data.Entity;

namespace ERP.Core.ViewModels.AniloxTypes
{
    public class AniloxTypesSearchListViewModel : BaseSearchListViewModel<AniloxTypeModel, AniloxType>
    {
        /// <summary>
        /// Backing field for FilterViewModel. It stays null until the getter first runs.
        /// </summary>
        public BaseFilterViewModel<AniloxTypeModel, AniloxType> _filterViewModel;
        private bool disposedValue;

        /// <summary>
        /// The getter builds a new list on each read, and that list holds one fully qualified
        /// control name.
        /// </summary>
        public override List<string> MenuItems => new List<string>
        {
            "ERP.Core.UserControls.AniloxTypes.AniloxTypesEditableList"
        };

        public AniloxTypesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true, null)
        {

        }

        public AniloxTypesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true, null)
        {

        }

        /// <summary>
        /// Created once and then reused. The lambda calls Filter() on this instance, so any filter
        /// change re-queries this list.
        /// </summary>
        public override BaseFilterViewModel<AniloxTypeModel, AniloxType> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    _filterViewModel = new AniloxTypesFilterViewModel(() => Filter());
                }
                return _filterViewModel;
            }
        }

        /// <summary>
        /// The Paginator must be set up here before the list can load any pages.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            IQueryBuilder<AniloxType> queryBuilder = new QueryBuilder<AniloxType>(DbContext.AniloxTypes);

            // This condition is true for every row, so the default query adds no restriction.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Code has Priority 1 and Description has Priority 0, both with Order 0. The Sorter
            // decides how these values set which key is applied first.
            List<SortableField<AniloxType>> fieldsToSort = new List<SortableField<AniloxType>>
            {
                new SortableField<AniloxType>
                {
                    Expression = entity => entity.Code,
                    Priority = 1,
                    Order = 0
                },
                new SortableField<AniloxType>
                {
                    Expression = entity => entity.Description,
                    Priority = 0,
                    Order = 0
                },
            };

            ISorter<AniloxType> sorter = new Sorter<AniloxType>(fieldsToSort);

            // Each page shows 5 rows, and the page selector shows at most 7 page indexes at a
            // time.
            int itemsPerPage = 5;
            int maxNumberOfPagesIndexSelector = 7;

            Paginator = new Paginator<AniloxType>(queryBuilder, itemsPerPage, maxNumberOfPagesIndexSelector, sorter);
        }

        public override AniloxTypeModel ModelBuilder(AniloxType entity)
        {
            return new AniloxTypeModel(entity);
        }

        /// <summary>
        /// The editor control always loads the record by model.Entity.Id. canEdit only picks the
        /// host window: EditWindow when true, ViewWindow when false.
        /// </summary>
        public override void Open(AniloxTypeModel model, bool canEdit)
        {
            DynaWindow dynaWindow = null;

            AniloxTypeEdit aniloxTypeEdit = new AniloxTypeEdit(null, model.Entity.Id);

            if (canEdit)
            {
                dynaWindow = new EditWindow(aniloxTypeEdit);
            }
            else
            {
                dynaWindow = new ViewWindow(aniloxTypeEdit);
            }

            WindowsManager.OpenWindow(dynaWindow, "ComboBoxes.ProductGroupProductTypes.Items.Anilox");
        }

        /// <summary>
        /// Starts from a new, empty AniloxType. The window opens maximized, and
        /// SizeToContent.Manual stops WPF from resizing it to fit its content.
        /// </summary>
        public async override void Add()
        {
            AniloxTypeModel aniloxTypeModel = new AniloxTypeModel(new AniloxType());
            DynaWindow dynaWindow = new AddWindow(new AniloxTypeAdd(null, aniloxTypeModel));
            dynaWindow.WindowState = WindowState.Maximized;
            dynaWindow.SizeToContent = SizeToContent.Manual;
            // Opened as a dialog with this view model's Window as the owner.
            WindowsManager.OpenWindowDialog(dynaWindow, Window, "AniloxTypes.AniloxTypeAdd.Title.Label");
        }

        /// <summary>
        /// The returned window's control is bound to this same instance, so it shares this
        /// instance's filter and paginator.
        /// </summary>
        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new AniloxTypesSearchList() { DataContext = this });
        }

        /// <summary>
        /// The base class is disposed first. After that, the local flag only records that disposal
        /// happened.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
    }
}
