/*
 * Builds a new Prototype with an empty Bom and BomDetail, then lets the user fill it through
 * lazily created search lists and combo dictionaries. Selections and setters write straight into
 * the entity. A validation tick refreshes whether SaveCommand can run, and CanSave requires a
 * customer, a type and a valid model. Save sets the BOM and its routings, saves the prototype and,
 * only on success, awaits the onSave callback. Dispose releases the search lists that were created
 * and the model.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Prototypes
{
    /// <summary>
    /// A new prototype: its customer and the customer's destination, its type, business unit,
    /// sample status and the prototype's own destination. Saving creates it with its BOM as the
    /// edit screen saves one.
    /// </summary>
    public class PrototypeAddViewModel : BaseViewModel
    {
        /// <summary>
        /// Optional callback, awaited only after a save that returned a prototype.
        /// </summary>
        private readonly Func<Task> _onSave;
        private DelegateCommand _saveCommand;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customerDestinationsSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _prototypeDestinationsSearchListViewModel;
        private Dictionary<int, string> _prototypeTypeComboItems;
        private Dictionary<int, string> _businessUnitsComboItems;
        private Dictionary<int, string> _prototypeSampleStatusComboItems;
        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool disposedValue;

        public PrototypeAddViewModel(Func<Task> onSave, bool shouldObserveErrors) : base(shouldObserveErrors)
        {
            _onSave = onSave;
            // Bom and BomDetail exist from the start, so BusinessUnitId and the customer
            // destination selection can write through Entity.Bom.BomDetail with no null checks.
            PrototypeModel = new PrototypeModel(new Prototype { Bom = new Bom { BomDetail = new BomDetail() } });
            PrototypeModel.Initialize();
        }

        public PrototypeModel PrototypeModel { get; }

        /// <summary>
        /// Created on first read. It runs Save and is enabled by CanSave.
        /// </summary>
        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(param => Save(), param => CanSave());

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Built on first read with the current Window.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    // Clearing the selection sets CustomerId to 0, which CanSave treats as no
                    // customer.
                    _customersSearchListViewModel.OnSelectedModelChanged = customer => PrototypeModel.Entity.CustomerId = customer?.Entity.Id ?? 0;
                }

                return _customersSearchListViewModel;
            }
        }

        /// <summary>
        /// The destinations of the chosen customer; the BOM is delivered there.
        /// </summary>
        public CustomersDestinationsSearchListViewModel CustomerDestinationsSearchListViewModel
        {
            get
            {
                if (_customerDestinationsSearchListViewModel == null)
                {
                    _customerDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
                    // The lambda reads PrototypeModel.Entity.CustomerId each time the expression
                    // is evaluated, not once here. So if customer 12 is chosen after this list is
                    // created, the query still filters on 12.
                    _customerDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == PrototypeModel.Entity.CustomerId);
                    // The chosen customer destination becomes the BOM detail destination, and a
                    // cleared selection sets it to null.
                    _customerDestinationsSearchListViewModel.OnSelectedModelChanged = customerDestination => PrototypeModel.Entity.Bom.BomDetail.DestinationId = customerDestination?.Entity.DestinationId;
                }

                return _customerDestinationsSearchListViewModel;
            }
        }

        /// <summary>
        /// Unlike the customer destination list, this one has no customer condition, and it sets
        /// the prototype's own DestinationId.
        /// </summary>
        public CustomersDestinationsSearchListViewModel PrototypeDestinationsSearchListViewModel
        {
            get
            {
                if (_prototypeDestinationsSearchListViewModel == null)
                {
                    _prototypeDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
                    _prototypeDestinationsSearchListViewModel.OnSelectedModelChanged = customerDestination => PrototypeModel.Entity.DestinationId = customerDestination?.Entity.DestinationId;
                }

                return _prototypeDestinationsSearchListViewModel;
            }
        }

        public Dictionary<int, string> PrototypeTypeComboItems
        {
            get
            {
                if (_prototypeTypeComboItems == null)
                {
                    using (var prototypeTypeModel = new PrototypeTypeModel())
                    {
                        // Loaded once, mapping the ids of types that are not deleted to their
                        // descriptions. The model is disposed as soon as the dictionary is built.
                        _prototypeTypeComboItems = prototypeTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _prototypeTypeComboItems;
            }
        }

        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (var businessUnitModel = new BusinessUnitModel())
                    {
                        // Each label reads "Code - Description", so code 01 with description North
                        // shows as "01 - North".
                        _businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }

                return _businessUnitsComboItems;
            }
        }

        public Dictionary<int, string> PrototypeSampleStatusComboItems
        {
            get
            {
                if (_prototypeSampleStatusComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only items of the combo box described as "PrototypeSampleStatus" are
                        // taken, and their text comes from each item's resource key.
                        _prototypeSampleStatusComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PrototypeSampleStatus")
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _prototypeSampleStatusComboItems;
            }
        }

        public int PrototypeTypeId
        {
            get => PrototypeModel.Entity.PrototypeTypeId;
            set
            {
                PrototypeModel.Entity.PrototypeTypeId = value;
                NotifyPropertyChanged(nameof(PrototypeTypeId));
            }
        }

        public int? BusinessUnitId
        {
            get => PrototypeModel.Entity.Bom.BomDetail.BusinessUnitId;
            set
            {
                PrototypeModel.Entity.Bom.BomDetail.BusinessUnitId = value;
                NotifyPropertyChanged(nameof(BusinessUnitId));
            }
        }

        public int? SampleStatusId
        {
            get => PrototypeModel.Entity.SampleStatusId;
            set
            {
                PrototypeModel.Entity.SampleStatusId = value;
                NotifyPropertyChanged(nameof(SampleStatusId));
            }
        }

        public override Task OnValidationTickElapsed()
        {
            // CanSave is re-checked on every validation tick, so the save button follows edits
            // made since the last tick.
            SaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// A prototype is made for a customer and is of a type.
        /// </summary>
        public bool CanSave()
        {
            // A customer id of 0, whether never set or cleared in the search list, fails the first
            // check. So does a type id of 0. Model validation runs only if both ids are set.
            return !MathExtensions.IsNullOrZero(PrototypeModel.Entity.CustomerId)
                   && !MathExtensions.IsNullOrZero(PrototypeModel.Entity.PrototypeTypeId)
                   && PrototypeModel.Validate();
        }

        public async Task<bool> Save()
        {
            // The BOM is set first and its routings second, and both are done before the prototype
            // is saved.
            await PrototypeModel.SetBom(PrototypeModel.Entity.Bom, DbContext);
            await PrototypeModel.SetBomRoutings(PrototypeModel.Entity.Bom, DbContext);

            var savedPrototype = await PrototypeModel.Save(DbContext);
            // A null result means nothing was saved, so false is returned and the callback is
            // skipped.
            if (savedPrototype == null)
            {
                return false;
            }

            if (_onSave != null)
            {
                await _onSave();
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // The base is disposed first. The members of this class are then released only on the
            // first call and only when disposing is true.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    _customersSearchListViewModel?.Dispose();
                    _customerDestinationsSearchListViewModel?.Dispose();
                    _prototypeDestinationsSearchListViewModel?.Dispose();
                    PrototypeModel.Dispose();
                }

                disposedValue = true;
            }
        }
    }
}
