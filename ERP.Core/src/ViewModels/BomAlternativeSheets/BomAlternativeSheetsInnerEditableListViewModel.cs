/*
 * View model for the editable inner list of alternative sheets under a parent bill of materials.
 * ModelBuilder wraps each sheet entity in a model and marks it selected when the alternative
 * product's stock is below 1. That stock is summed over every linked production order row of the
 * parent's product and every non-deleted deposit. The first component without routing, the linked
 * rows and the deposits are loaded lazily into fields on first read, so SourceBomModel must be set
 * before any of them is read. Deletion goes through a confirmed command, and the base Add, Edit
 * and Delete overrides throw.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.BomAlternativeSheets
{
    public class BomAlternativeSheetsInnerEditableListViewModel : BaseInnerEditableListViewModel<BomAlternativeSheetModel, Database.BomAlternativeSheet>
    {
        #region Class Members

        /// <summary>
        /// Parent bill of materials; the lazy getters read its Entity Id and ProductId.
        /// </summary>
        private BomModel _sourceBomModel;
        private Database.BomComponent _firstBomComponentNoRouting;
        private List<ProductionOrderRowModel> _linkedProductionOrderRows;
        private List<Deposit> _depositsList;

        private DelegateCommand _deleteBomAlternativeSheetCommand;
        #endregion

        #region Properties

        /// <summary>
        /// Modello del padre
        /// </summary>
        public BomModel SourceBomModel
        {
            get => _sourceBomModel;
            set
            {
                _sourceBomModel = value;
                NotifyPropertyChanged(nameof(SourceBomModel));
            }
        }

        /// <summary>
        /// Primo <see cref="Database.BomComponent"/> della lista <see cref="Database.BomComponent.BomId"/> senza <see cref="Database.BomComponent.BomRouting"/>
        /// </summary>
        public Database.BomComponent FirstBomComponentNoRouting
        {
            get
            {
                // The query runs only while the field is null, so a null result from
                // FirstOrDefault means the query runs again on the next read.
                if(_firstBomComponentNoRouting == null)
                {
                    // Include loads the Product navigation together with the component.
                    _firstBomComponentNoRouting = DbContext.BomComponents.Include("Product").Where(x => x.IsDeleted == false && x.BomRouting == null && x.BomId == SourceBomModel.Entity.Id).FirstOrDefault();
                }
                return _firstBomComponentNoRouting;
            }
            set
            {
                _firstBomComponentNoRouting = value;
                NotifyPropertyChanged(nameof(FirstBomComponentNoRouting));
            }
        }

        /// <summary>
        /// Lista delle <see cref="Database.ProductionOrderRow"/> collegate al Prodotto della distinta base padre(<see cref="SourceBomModel"/>).<para/>
        /// Mi serve per controllare se un prodotto è in arrivo da qualche parte.
        /// </summary>
        public List<ProductionOrderRowModel> LinkedProductionOrderRows
        {
            get
            {
                // Cached after the first load; an empty list is not null, so it is not queried
                // again.
                if(_linkedProductionOrderRows == null)
                {
                    // This instance is used only to run the query and is disposed at the end of
                    // the block; each returned entity gets its own new model.
                    using (var po = new ProductionOrderRowModel())
                    {
                        _linkedProductionOrderRows = po
                            .GetEntities(x => x.ProductId == SourceBomModel.Entity.ProductId)
                            .Select(x =>
                            {
                                return new ProductionOrderRowModel(x);
                            })
                            .ToList();
                    }
                }
                return _linkedProductionOrderRows;
            }
        }

        /// <summary>
        /// Lista dei <see cref="Deposit"/>, la uso inizilizzare il <see cref="BomAlternativeSheetModel"/>.
        /// </summary>
        public List<Deposit> DepositsList
        {
            get
            {
                if(_depositsList == null)
                {
                    _depositsList = DbContext.Deposits.Where(x => x.IsDeleted == false).ToList();
                }
                return _depositsList;
            }
        }

        #endregion

        #region Commands

        public DelegateCommand DeleteBomAlternativeSheetCommand
        {
            get
            {
                if (_deleteBomAlternativeSheetCommand == null)
                    _deleteBomAlternativeSheetCommand = new DelegateCommand((param) =>
                    {
                        // The command parameter must be a boxed int sheet id, or the cast throws
                        // InvalidCastException.
                        DeleteBomAlternativeSheets((int)param);
                    },
                    (param) =>
                    {
                        // Guest users cannot run the command; any other user can.
                        return CanDeleteBomAlternativeSheets();
                    });
                return _deleteBomAlternativeSheetCommand;
            }
        }

        #endregion

        #region Costruttori

        public BomAlternativeSheetsInnerEditableListViewModel(ObservableCollection<Database.BomAlternativeSheet> fatherCollection, ErpDatabaseContainer dbContext, BomModel sourceBomModel = null) : base(fatherCollection, dbContext)
        {
            // Assigned to the field, so no property-changed notification is raised during
            // construction.
            _sourceBomModel = sourceBomModel;
        }

        #endregion

        #region Metodi

        /// <summary>
        /// Costruttore e sistemazione del modello
        /// </summary>
        public override BomAlternativeSheetModel ModelBuilder(Database.BomAlternativeSheet entity)
        {
            var result = new BomAlternativeSheetModel(entity);

            // Quantità disponibile dell'Articolo Alternativo per ogni Magazzino usato su Ordini collegati all'Articolo principale
            decimal availableQuantity = 0;

            // Makes one stock call for each pair of row and deposit. With 2 rows and 3 deposits
            // there are 6 calls; results 0.5, 0, 0, 0.2, 0, 0 give 0.7, which is below 1, so the
            // sheet is selected.
            foreach (var linkedOrder in LinkedProductionOrderRows)
            {
                foreach (var deposits in DepositsList)
                {
                    availableQuantity += linkedOrder.OrderRecapDepositStock(deposits.Id, result.Entity.AlternativeProductId, true);
                }
            }

            // With no linked rows or no deposits the total stays 0, so the sheet is selected.
            if (availableQuantity < 1)
            {
                result.IsSelected = true;
            };

            return result;
        }

        /// <summary>
        /// Controlla se è possibile cancellare la <see cref="Database.BomAlternativeSheet"/> selezionata
        /// </summary>
        /// <returns></returns>
        public bool CanDeleteBomAlternativeSheets()
        {
            if (SessionHandler.IsUserGuest)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// async void, so the caller cannot await it or catch its exceptions.
        /// </summary>
        public async void DeleteBomAlternativeSheets(int alternativeSheetId)
        {
            bool promptDialogResult = await DialogsManager.PromptDeletionDialog(Window);

            if (promptDialogResult)
            {
                // Loads a fresh model by id from the shared context and deletes it there.
                var alternativeSheetModel = new BomAlternativeSheetModel(alternativeSheetId, DbContext);
                alternativeSheetModel.Delete(DbContext);
            }
            // Raised whatever the dialog answer, including after a cancelled deletion.
            NotifyPropertyChanged(nameof(ModelsList));
        }

        #endregion

        #region Non Implementati

        /// <summary>
        /// Adding is not supported here and throws NotImplementedException.
        /// </summary>
        public override void Add(object param)
        {
            throw new System.NotImplementedException();
        }

        public override void Edit(BomAlternativeSheetModel model)
        {
            throw new System.NotImplementedException();
        }

        public override void Delete(BomAlternativeSheetModel model)
        {
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
