/*
 * Supplies the reservation-row figures shown for one production order row in the order recap.
 * ReservationRowModels loads the non-deleted reservation rows of that row, restricted to the
 * user's product groups, with their reservation, product material and measure units. The three
 * counters each read that property again, so every count runs a fresh query. The item is always
 * visible and becomes active once at least one row is counted.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    #region Righe Prenotazioni
    public class ReservationRowsOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        private List<int> _userProductGroups;
        /// <summary>
        /// Always visible; the setters of both flags ignore their value.
        /// </summary>
        public override bool IsVisible { get { return true; } set { } }

        public override bool IsActive { get { return ReservationRows > 0; } set { } }

        /// <summary>
        /// An empty list, not null, when there is no row, so the counters can always call Count on
        /// it.
        /// </summary>
        public List<ReservationRowModel> ReservationRowModels
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Se la riga è valorizzata
                    if (Model != null)
                    {
                        return dbContext.ReservationRows
                                .Where(x => x.ProductionOrderRowId == Model.Entity.Id && x.IsDeleted == false)
                                .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                                .Include("Reservation")
                                .Include("Product.ProductGroup.Material")
                                .Include("MainMeasureUnit")
                                .Include("AlternativeMeasureUnit")
                                .AsNoTracking()
                                .ToList()
                                .Select(x => new ReservationRowModel(x))
                                .ToList();
                    }
                    return new List<ReservationRowModel>();
                }
            }
        }
        public int ReservationRows { get { return ReservationRowModels.Count; } }
        /// <summary>
        /// Filters the loaded models in memory on IsClosed.
        /// </summary>
        public int ClosedReservationRows { get { return ReservationRowModels.Where(x => x.Entity.IsClosed).Count(); } }
        /// <summary>
        /// Filters the loaded list again in memory by the seven material product types. Without a
        /// row the list is empty, so the predicate that reads Model is never run and the result is
        /// 0.
        /// </summary>
        public int RawMaterialReservationRows
        {

            get
            {
                var corrugatedSheetId = Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
                var foldingCartonId = Domain.ComboBoxItems.ProductGroupProductTypes.FoldingCarton;
                var semifinishedSheetsId = Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedSheets;
                var semifinishedPrintedSheetsId = Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPrintedSheets;
                var semifinishedPiecesId = Domain.ComboBoxItems.ProductGroupProductTypes.SemifinishedPieces;
                var pairedSemifinishedId = Domain.ComboBoxItems.ProductGroupProductTypes.PairedSemifinished;
                var finishedGoodId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;

                var materialIds = new List<int>()
                {
                    corrugatedSheetId,
                    semifinishedSheetsId,
                    semifinishedPrintedSheetsId,
                    semifinishedPiecesId,
                    pairedSemifinishedId,
                    finishedGoodId,
                    foldingCartonId
                };
                
                return ReservationRowModels
                    .Where(x => x.Entity.ProductionOrderRowId == Model.Entity.Id
                                && x.Entity.IsDeleted == false
                                && materialIds.Contains(x.Entity.Product.ProductGroup.Material.ProductTypeId))
                    .Count();
            }
        }

        #region Constructor

        /// <summary>
        /// The list is stored as given; an empty list means no product-group filter.
        /// </summary>
        public ReservationRowsOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            _userProductGroups = userProductGroups;
        }
        #endregion

        #region Open View
        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }



        #endregion
    }
    #endregion
}
