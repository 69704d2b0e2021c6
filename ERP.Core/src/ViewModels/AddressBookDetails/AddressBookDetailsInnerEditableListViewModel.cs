/*
 * Backs an editable list of address book detail rows that live in a collection owned by a parent
 * view model. Add appends a blank entity straight to that collection. Delete takes the entity out
 * of it and, for stored entities, out of the shared database context too. Both raise a change
 * notice on ModelsList so bound views pick up the change. Two lazily cached dictionaries supply
 * combo box choices keyed by item id with localized labels. The address type choices depend on the
 * origin string passed to the constructor.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.Entity;

namespace ERP.Core.ViewModels.AddressBookDetails
{
    public class AddressBookDetailsInnerEditableListViewModel : BaseInnerEditableListViewModel<AddressBookDetailModel, AddressBookDetail>
    {
        /// <summary>
        /// Filled on the first read of DocumentTypeComboItems and then reused for the life of this
        /// view model, so later changes to the combo items are not seen.
        /// </summary>
        private Dictionary<int, string> _documentTypeComboItems;
        public Dictionary<int, string> DocumentTypeComboItems
        {
            get
            {
                if (_documentTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Takes only the non-deleted items of the combo described as
                        // "AddressBookDocumentTypes"; each label is the application resource found
                        // by the item's NameResourceKey.
                        _documentTypeComboItems = comboBoxItemModel.GetEntities(x => (!x.IsDeleted && x.ComboBox.Description == "AddressBookDocumentTypes"))
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _documentTypeComboItems;
            }
        }

        private Dictionary<int, string> _addressTypeComboItems;
        public Dictionary<int, string> AddressTypeComboItems
        {
            get
            {
                if (_addressTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The combo name is built from the origin, e.g. origin "Customer" gives
                        // "AddressBookCustomerAddressTypes"; a null origin concatenates as empty
                        // and gives "AddressBookAddressTypes".
                        string comboName = "AddressBook" + this.addressTypeEntity + "AddressTypes";
                        _addressTypeComboItems = comboBoxItemModel.GetEntities(x => (!x.IsDeleted && x.ComboBox.Description == comboName))
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _addressTypeComboItems;
            }
        }

        /// <summary>
        /// Set once by the constructor and read only when AddressTypeComboItems is first built.
        /// </summary>
        private string addressTypeEntity;

        public AddressBookDetailsInnerEditableListViewModel(ObservableCollection<AddressBookDetail> fatherCollection,
            ErpDatabaseContainer dbContext, string origin) : base(fatherCollection, dbContext)
        {
            this.addressTypeEntity = origin;
        }

        public override void Add(object param)
        {
            var entity = new AddressBookDetail();
            this.FatherCollection.Add(entity);
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Edit(AddressBookDetailModel model) { }

        public override void Delete(AddressBookDetailModel model)
        {
            // An entity flagged IsNew is only dropped from the parent collection. Any other entity
            // is also removed from the context set, so its deletion is applied when that shared
            // context is saved.
            this.FatherCollection.Remove(model.Entity);

            if (!model.Entity.IsNew)
            {
                this.DbContext.Set<AddressBookDetail>().Remove(model.Entity);
            }

            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override AddressBookDetailModel ModelBuilder(AddressBookDetail entity)
        {
            return new AddressBookDetailModel(entity);
        }
    }
}
