/*
 * A dialog view model for editing an existing sheets catalog row. It keeps effective and
 * expiration dates from crossing each other, but applies no recalc floor and no catalog cap.
 * Saving only makes sure the entity is in the parent collection and refreshes the list; the
 * changes stay in the parent's context. Cancelling closes the dialog first and then reloads a
 * stored entity, discarding unsaved edits. Deleting removes the row's formats and then the row
 * itself: stored entities are removed through the context, while new ones are detached so they are
 * never inserted.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogRowEditViewModel : BaseEditViewModel<SheetsCatalogRowModel, SheetsCatalogRow>
    {
        private QualitiesSearchListViewModel _qualitiesSearchListViewModel;
        private SheetsCatalogRowFormats.SheetsCatalogRowFormatsInnerEditableListViewModel _sheetsCatalogRowFormatsInnerEditableListViewModel;
        private bool _canSaveSheetsCatalogRow;
        
        public QualitiesSearchListViewModel QualitiesSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel == null)
                {
                    // Unlike the add dialog, the search list is built with the row's current
                    // quality id. It applies the same filter that excludes technical qualities.
                    _qualitiesSearchListViewModel = new QualitiesSearchListViewModel(Model.Entity.QualityId, Window);
                    _qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.Technical);
                }
                return _qualitiesSearchListViewModel;
            }
        }
        
        public DateTime EffectiveDate
        {
            get => Model.Entity.EffectiveDate;
            set
            {
                // A value later than ExpirationDate is replaced by ExpirationDate.
                if (value <= ExpirationDate) Model.Entity.EffectiveDate = value; else Model.Entity.EffectiveDate = ExpirationDate;
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        public DateTime ExpirationDate
        {
            get => Model.Entity.ExpirationDate;
            set
            {
                // A value earlier than EffectiveDate is replaced by EffectiveDate.
                if (value >= EffectiveDate) Model.Entity.ExpirationDate = value; else Model.Entity.ExpirationDate = EffectiveDate;
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        public SheetsCatalogRowFormats.SheetsCatalogRowFormatsInnerEditableListViewModel SheetsCatalogRowFormatsInnerEditableListViewModel
        {
            get
            {
                if (_sheetsCatalogRowFormatsInnerEditableListViewModel == null)
                    _sheetsCatalogRowFormatsInnerEditableListViewModel = new SheetsCatalogRowFormats.SheetsCatalogRowFormatsInnerEditableListViewModel(Model.Entity.SheetsCatalogRowFormats, SourceInnerEditableListViewModel.DbContext, Model);
                return _sheetsCatalogRowFormatsInnerEditableListViewModel;
            }
        }

        public bool CanSaveSheetsCatalogRow
        {
            get => _canSaveSheetsCatalogRow;
            set
            {
                _canSaveSheetsCatalogRow = value;
                NotifyPropertyChanged(nameof(CanSaveSheetsCatalogRow));
            }
        }

        public SheetsCatalogRowEditViewModel(IEditableListViewModel<SheetsCatalogRowModel, SheetsCatalogRow> editableListViewModel,
            SheetsCatalogRowModel model) : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// This overload, used when the dialog is opened from a parent inner list, runs
        /// InitializeViewModel after the base constructor.
        /// </summary>
        public SheetsCatalogRowEditViewModel(BaseInnerEditableListViewModel<SheetsCatalogRowModel, SheetsCatalogRow> innerEditableListViewModel, SheetsCatalogRowModel model) : base(innerEditableListViewModel, model)
        {
            InitializeViewModel();
        }

        public override bool CanSave()
        {
            // Mirrors the validation result into CanSaveSheetsCatalogRow, raising a change notice
            // only when the value differs.
            var res = Model.Validate();
            if(res != CanSaveSheetsCatalogRow)
                CanSaveSheetsCatalogRow = res;
            return res;
        }

        public override async Task<bool> SaveAsync()
        {
            // The row is added to the parent collection only when it is missing, so it is never
            // duplicated.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity)) SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        public override async Task CancelAsync()
        {
            // The dialog closes before the reload so the UI does not show values snapping back.
            // The reload then discards unsaved scalar edits to a stored entity from the database.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());

            var entry = DbContext.Entry(Model.Entity);
            // Entities in the Added or Detached state have no database row to reload from, so they
            // are skipped.
            if (entry.State != EntityState.Added && entry.State != EntityState.Detached) entry.Reload();
        }

        public override void Delete()
        {
            // The formats are iterated over a ToList copy, because removing items from the
            // collection while enumerating it directly would throw.
            if (Model.Entity.SheetsCatalogRowFormats != null && Model.Entity.SheetsCatalogRowFormats.Any())
                foreach (SheetsCatalogRowFormat sheetsCatalogRowFormat in Model.Entity.SheetsCatalogRowFormats.ToList())
                {
                    Model.Entity.SheetsCatalogRowFormats.Remove(sheetsCatalogRowFormat);
                    // Formats of a stored row are removed through the context so the next save
                    // deletes them. Formats of a new row are only detached, which keeps them from
                    // being inserted.
                    if (!Model.Entity.IsNew) 
                        SourceInnerEditableListViewModel.DbContext.Set<SheetsCatalogRowFormat>().Remove(sheetsCatalogRowFormat);
                    else 
                        SourceInnerEditableListViewModel.DbContext.Entry(sheetsCatalogRowFormat).State = EntityState.Detached;
                }
            // The row is taken out of the parent collection before the same stored-versus-new
            // split is applied to it.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            if (!Model.Entity.IsNew) SourceInnerEditableListViewModel.DbContext.Set<SheetsCatalogRow>().Remove(Model.Entity);
            else SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State = EntityState.Detached;
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }
    }
}
