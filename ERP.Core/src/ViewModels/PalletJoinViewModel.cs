using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The family of a pallet (its first ancestor and every pallet split from or joined into it)
    /// and the locations that family has been moved to.
    /// </summary>
    public class PalletJoinViewModel : BaseViewModel
    {
        private List<Pallet> _pallets;
        private List<PalletLocation> _palletLocations;

        public PalletModel Model { get; set; }

        /// <summary>
        /// Set when the view is opened for the location history.
        /// </summary>
        public bool IsAdvanced { get; set; }

        public List<Pallet> Pallets => _pallets ??= PalletModel.GetPalletDinasty(PalletModel.GetFirstAncestor(Model.Entity.Id, DbContext).Id, DbContext);

        /// <summary>
        /// The family's live location changes, oldest first.
        /// </summary>
        public List<PalletLocation> PalletLocations
        {
            get
            {
                if (_palletLocations == null)
                {
                    var palletIds = Pallets.Select(x => x.Id).ToList();
                    _palletLocations = DbContext.PalletLocations.Include(x => x.DepositLocation)
                        .Where(x => !x.IsDeleted && palletIds.Contains(x.PalletId))
                        .OrderBy(x => x.DateTime)
                        .ToList();
                }

                return _palletLocations;
            }
        }

        public PalletJoinViewModel(PalletModel model, ErpDatabaseContainer dbContext, DynaWindow window)
        {
            Model = model;
            DbContext = dbContext;
            Window = window;
        }
    }
}
