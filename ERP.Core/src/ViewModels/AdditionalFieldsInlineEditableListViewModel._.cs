/*
 * Presents the additional fields of one parent record as an inline-editable list inside a dialog.
 * _loadOrCreateAdditionalFields fills ModelsList by pairing every active field definition of the
 * parent's table with the record's stored value, or with a fresh unsaved one. Validate then gates
 * CanSave, and both Save and the cancel command close the dialog. ParentModel needs its Table and
 * Entity set before loading, because both Ids are read there.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces;
using System.Linq;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using System.Data.Entity;
using System.Collections.ObjectModel;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    public class AdditionalFieldsInlineEditableListViewModel<EntityClass> :
        BaseInlineEditableListViewModel<AdditionalFieldModel, AdditionalField>
        where EntityClass : BaseEntity
    {

        DelegateCommand _cancelCommand;


        public DelegateCommand CancelCommand
        {
            get
            {
                // Built on first access and reused; its can-execute always returns true, so cancel
                // is never disabled.
                return _cancelCommand ??
                    (_cancelCommand = new DelegateCommand(
                        (param) =>
                        {
                            CancelCommandAction(param);
                        },
                        (param) =>
                        {
                            return true;
                        }));
            }
        }

        bool reset = false;
        public BaseModel<EntityClass, IGenericTable<ITableField>> ParentModel { get; private set; }

        public AdditionalFieldsInlineEditableListViewModel(BaseModel<EntityClass, IGenericTable<ITableField>> model, bool shouldPaginate = false) : base(shouldPaginate)
        {
            // The parent model is kept for the load step, and filtering and the top menu are
            // switched off for this list.
            ParentModel = model;

            ShouldFilter = false;
            ShouldShowTopMenu = false;
        }

        public override void Add(object param)
        {

        }

        public override void ChangePage(Page page)
        {
        }

        public override void Delete(AdditionalFieldModel model)
        {

        }


        public override void Edit(AdditionalFieldModel model)
        {

        }

        public override void Filter()
        {

        }

        public override AdditionalFieldModel ModelBuilder(AdditionalField entity = null)
        {
            var model = new AdditionalFieldModel(entity);
            return model;

        }

        /// <summary>
        /// Returns false when nothing is loaded yet and true for an empty list. Each model's
        /// Validate runs before the &amp;&amp; with the running result, so every field is checked
        /// even after an earlier one fails.
        /// </summary>
        public bool Validate()
        {
            if (ModelsList == null) return false;

            bool aux = true;

            foreach (var additionalFieldModel in ModelsList)

                aux = additionalFieldModel.Validate() && aux;

            return aux;
        }

        public override bool CanSave(object param)
        {
            return Validate();
        }

        public override bool Save(object param)
        {
            reset = false;

            if (reset)
            {
                reset = false;
            }

            CloseDialog();

            return true;
        }
        public override void Sort(SortableField<AdditionalField> sortableField)
        {

        }


        public void CancelCommandAction(object param)
        {
            reset = true;
            if (reset)
            {
                reset = false;
            }

            CloseDialog();

        }



        public void _loadOrCreateAdditionalFields()
        {
            var tableId = ParentModel.Table.Id;
            var recordId = ParentModel.Entity.Id;
            ObservableCollection<AdditionalFieldModel> additionalFields = new ObservableCollection<AdditionalFieldModel>();
            // Soft-deleted definitions are skipped and the rest are read in Sequence order. For
            // example, definitions with Sequence 1, 2 and 3, where the record only has a stored
            // value for 2, give three models, with 1 and 3 backed by new entities.
            foreach (var afd in App.DatabaseContext.AdditionalFieldDefinitions.Where(x => !x.IsDeleted && x.TableId == tableId).OrderBy(x => x.Sequence))
            {
                // Runs one query per definition; if more than one non-deleted value matches,
                // FirstOrDefault takes the first.
                var additionalField = App.DatabaseContext.AdditionalFields.Where(x => !x.IsDeleted && x.AdditionalFieldDefinition.TableId == tableId && x.RecordId == recordId && x.AdditionalFieldDefinitionId == afd.Id).FirstOrDefault();

                if (additionalField == null)
                {
                    // The new entity is only linked to its definition and record; this method does
                    // not add it to the context.
                    additionalField = new AdditionalField()
                    {
                        AdditionalFieldDefinition = afd,
                        AdditionalFieldDefinitionId = afd.Id,
                        RecordId = recordId
                    };
                }
                additionalFields.Add(new AdditionalFieldModel(additionalField));
            }
            // Replaces the whole collection and raises the change so bindings switch to it.
            ModelsList = additionalFields;
            NotifyPropertyChanged(nameof(ModelsList));
        }
    }
}
