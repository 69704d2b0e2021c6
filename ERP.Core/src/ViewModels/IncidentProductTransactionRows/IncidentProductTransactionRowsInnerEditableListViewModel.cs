using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.IncidentProductTransactionRows
{
    /// <summary>
    /// Edits rows of the incident's collection in memory, and removes tracked rows from the shared
    /// context, so nothing is written until that context is saved.
    /// </summary>
    public class IncidentProductTransactionRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<IncidentProductTransactionRowModel, IncidentProductTransactionRow>
    {
        #region Properties

        public IncidentModel IncidentModel { get; set; }
        public bool IsUserEmployee { get; set; }

        #endregion

        #region Constructors

        public IncidentProductTransactionRowsInnerEditableListViewModel(ObservableCollection<IncidentProductTransactionRow> fatherCollection,
            ErpDatabaseContainer dbContext,
            IncidentModel incidentModel,
            bool isUserEmployee) : base(fatherCollection, dbContext)
        {
            IncidentModel = incidentModel;
            IsUserEmployee = isUserEmployee;
        }

        #endregion

        #region Commands

        private DelegateCommand _removeCommand;

        public DelegateCommand RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                {
                    // The command parameter must be a boxed int holding a ProductTransactionRowId;
                    // any other type throws on the cast.
                    _removeCommand = new DelegateCommand(param => { Remove((int)param); }, param =>
                    {
                        return CanRemove();
                    });
                }
                return _removeCommand;
            }
        }

        #endregion

        /// <summary>
        /// Command Actions
        /// </summary>
        #region Command Actions

        /// <summary>
        /// Only employees can add rows
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool CanAdd(object param) => IsUserEmployee;

        /// <summary>
        /// Adds a new OrderRow to the FatherCollection
        /// </summary>
        /// <param name="param"></param>
        public override async void Add(object param)
        {
            using (var viewModel = new DynaProductTransactionRowsDynaSearchListViewModel())
            {
                // Filter rows already added to incident
                var selectedRowIds = FatherCollection.Where(x => !x.IsDeleted)
                                                     .Select(x => x.ProductTransactionRowId)
                                                     .ToList();
                // Filter rows already added to incident
                viewModel.DefaultWhereExpressions.Add(x => !selectedRowIds.Contains(x.Id));

                // Default filter, by product
                viewModel.DefaultWhereExpressions.Add(x => x.ProductId == IncidentModel.ProductId);

                // Null or zero means the user picked nothing, and the collection is left as it
                // was.
                int? selectedRowId = await viewModel.SelectItem();

                if (!selectedRowId.IsNullOrZero())
                {
                    var entryModel = new IncidentProductTransactionRow();
                    // Only the foreign key is set, and the navigation property stays empty until
                    // the context loads it.
                    entryModel.ProductTransactionRowId = (int)selectedRowId;

                    FatherCollection.Add(entryModel);
                    // Raised on the incident, not on this list, so views bound to the incident's
                    // collection refresh.
                    IncidentModel.NotifyPropertyChanged("IncidentProductTransactionRows");
                }
            }
        }

        public bool CanRemove() => IsUserEmployee;

        /// <summary>
        /// Looks the row up by ProductTransactionRowId, not by the row's own Id, so rows that are
        /// not saved yet can be removed too. First throws if no row matches.
        /// </summary>
        public void Remove(int entityId)
        {
            // Remove from FatherCollection
            IncidentProductTransactionRow productTransactionRow = FatherCollection
                .Where(x => x.ProductTransactionRowId == entityId)
                .First();

            FatherCollection.Remove(productTransactionRow);

            // Remove from repository if tracked by the context
            if (DbContext.Entry(productTransactionRow).State != EntityState.Detached)
            {
                DbContext.IncidentsProductTransactionRows.Remove(productTransactionRow);
            }

            IncidentModel.NotifyPropertyChanged("IncidentProductTransactionRows");
        }

        /// <summary>
        /// Removes the received <paramref name="model"/> from the FatherCollection
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(IncidentProductTransactionRowModel model)
        {
            // Remove from FatherCollection
            IncidentProductTransactionRow productTransactionRow = FatherCollection
                .Where(x => x == model.Entity)
                .First();

            FatherCollection.Remove(productTransactionRow);

            // Remove from repository if tracked by the context
            if (DbContext.Entry(productTransactionRow).State != EntityState.Detached)
            {
                DbContext.IncidentsProductTransactionRows.Remove(productTransactionRow);
            }

            IncidentModel.NotifyPropertyChanged("IncidentProductTransactionRows");
        }

        /// <summary>
        /// Runs when the user double clicks an entity of the list
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(IncidentProductTransactionRowModel model)
        {
        }

        #endregion

        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// Destroys the Disposables inside the ViewModel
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

        #endregion

        /// <summary>
        /// Uses the received <paramref name="entity"/> to initialize a new instance of the <see cref="IncidentProductTransactionRowModel"/> class
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override IncidentProductTransactionRowModel ModelBuilder(IncidentProductTransactionRow entity)
        {
            return new IncidentProductTransactionRowModel(entity: entity);
        }

    }
}
