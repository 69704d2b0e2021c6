/*
 * Backs one waste row in a consumption item's list of waste quantities. Each instance holds the
 * list that contains it and the parent consumption view model. Setting the reason or the quantity
 * writes to the entity and then raises change notifications for the parent's
 * AreWasteResonsCompiled or AreWasteQuantitesValid, so the parent re-evaluates them. Delete
 * detaches the entity from its transaction row, removes the instance from its list, refreshes both
 * parent properties and runs an optional callback. The setters and Delete dereference
 * SourceViewModel and SourceItems, so these must be set first; the constructor does this.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using Humanizer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class WasteQuantityCollectionItemViewModel : BaseCollectionItemViewModel<WasteQuantityModel, WasteQuantity>
    {
        private Dictionary<int, string> _wasteReasonsComboItems;

        private DelegateCommand _deleteCommand;

        private ObservableCollection<WasteQuantityCollectionItemViewModel> _sourceItems;

        private DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel _sourceViewModel;

        /// <summary>
        /// Queried once per instance on first read: reasons not marked deleted, keyed by Id and
        /// shown as "Code - Description".
        /// </summary>
        public Dictionary<int, string> WasteReasonsComboItems
        {
            get
            {
                if (_wasteReasonsComboItems == null)
                {
                    using (var model = new WasteReasonModel())
                    {
                        _wasteReasonsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = $"{x.Code} - {x.Description}",
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _wasteReasonsComboItems;
            }
        }

        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                    _deleteCommand = new DelegateCommand((param) =>
                    {
                        this.Delete();
                    });

                return _deleteCommand;
            }
        }

        public ObservableCollection<WasteQuantityCollectionItemViewModel> SourceItems
        {
            get => _sourceItems;
            set
            {
                _sourceItems = value;
                NotifyPropertyChanged(nameof(SourceItems));
            }
        }

        public DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel SourceViewModel
        {
            get => _sourceViewModel;
            set
            {
                _sourceViewModel = value;
                NotifyPropertyChanged(nameof(SourceViewModel));
            }
        }

        public int WasteReasonId
        {
            // A null reason reads as 0.
            get => Model.Entity.WasteReasonId.GetValueOrDefault();
            set
            {
                Model.Entity.WasteReasonId = value;
                SourceViewModel.NotifyPropertyChanged(nameof(SourceViewModel.AreWasteResonsCompiled));
                NotifyPropertyChanged(nameof(WasteReasonId));
            }
        }

        public Action DeleteCallBack { get; set; }

        public decimal Quantity
        {
            get => Model.Entity.Quantity;
            set
            {
                // Writes through the model rather than straight to the entity, while the getter
                // reads the entity field.
                Model.Quantity = value;
                SourceViewModel.NotifyPropertyChanged(nameof(SourceViewModel.AreWasteQuantitesValid));
                NotifyPropertyChanged(nameof(Quantity));
            }
        }

        public WasteQuantityCollectionItemViewModel(WasteQuantityModel model, DynaWindow window, ErpDatabaseContainer dbContext, ObservableCollection<WasteQuantityCollectionItemViewModel> sourceItems, DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel sourceViewModel) : base(model, window, dbContext)
        {
            SourceItems = sourceItems;
            SourceViewModel = sourceViewModel;
        }

        public void Delete()
        {
            // Clearing the navigation detaches the entity from its transaction row before the row
            // leaves the list.
            this.Model.Entity.ProductTransactionRow = null;

            SourceItems.Remove(this);

            // Raised after the removal so the parent re-checks without this row.
            SourceViewModel.NotifyPropertyChanged(nameof(SourceViewModel.AreWasteResonsCompiled));
            SourceViewModel.NotifyPropertyChanged(nameof(SourceViewModel.AreWasteQuantitesValid));

            // Optional hook, run last.
            if (DeleteCallBack != null)
                DeleteCallBack();
        }
    }
}
