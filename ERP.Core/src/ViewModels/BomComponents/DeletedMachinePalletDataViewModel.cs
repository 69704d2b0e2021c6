/*
 * Shows the palletization data of a deleted BOM routing in a dialog and, if the user confirms,
 * copies those values into a routing being edited. PromptImport opens the dialog and waits on a
 * semaphore that the window's Closed event releases. It then reads ShouldImport, which only the
 * import command sets, just before it closes the window. On a true result the values are copied
 * and the caller's callback runs through the current dispatcher. ClonePalletization goes the other
 * way, taking the same fields from an edit view model into a new BomRouting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Linq;
using System.Windows.Threading;
using ERP.Database;
using ERP.Core;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms.BomDetails;

namespace ERP.Core.ViewModels.BomComponents
{
    public class DeletedMachinePalletDataViewModel : BaseViewModel
    {
		#region commands

		private DelegateCommand _importCommand;
		/// <summary>
		/// Created once on first access; its action sets the import flag and closes the dialog.
		/// </summary>
		public DelegateCommand ImportCommand => _importCommand ?? (_importCommand = new DelegateCommand(param => Import()));

		#endregion
		public Child DeletedInfoWindow { get; set; }
        /// <summary>
        /// Stays false unless Import ran, so closing the dialog in any other way makes PromptImport
        /// skip the copy.
        /// </summary>
        public bool ShouldImport { get; set; }

		#region Inherits

		public BomRouting DeletedBomRouting { get; set; }
  		/// <summary>
  		/// Each read runs a new no-tracking query by the deleted routing's id, so the result is not
  		/// tracked by DbContext and is null when no row matches; the two properties below work the
  		/// same way.
  		/// </summary>
  		public WrappingType WrappingType
		{
			get
			{
				return DbContext.WrappingTypes.Where(x => x.Id == DeletedBomRouting.WrappingTypeId).AsNoTracking().FirstOrDefault();
			}
		}
  		public StrappingType StrappingType
		{
			get
			{
				return DbContext.StrappingTypes.Where(x => x.Id == DeletedBomRouting.StrappingTypeId).AsNoTracking().FirstOrDefault();
			}
		}
  		public PalletType PalletType
		{
			get
			{
				return DbContext.PalletTypes.Where(x => x.Id == DeletedBomRouting.PalletTypeId).AsNoTracking().FirstOrDefault();
			}
		}

        #endregion

        /// <summary>
        /// The given routing is the source both for the values shown in the dialog and for those
        /// copied by _importOn.
        /// </summary>
        public DeletedMachinePalletDataViewModel(BomRouting bomRouting) : base(true)
        {
            DeletedBomRouting = bomRouting;
        }

        /// <summary>
        /// The copy and the callback happen only when the dialog closed through the import command;
        /// otherwise the method returns without changing the edit view model.
        /// </summary>
        public async Task PromptImport(DynaWindow window, BomRoutingEditViewModel bomRoutingEditViewModel, Action callback)
        {
            if(await _showDeletedBomRouting(window))
            {
                _importOn(bomRoutingEditViewModel);
                Dispatcher.CurrentDispatcher.Invoke(() => { callback(); });
            }
        }

        private async Task<bool> _showDeletedBomRouting(DynaWindow window)
        {
            // The count starts at 0, so WaitAsync below waits until the Closed handler releases
            // it; the maximum of 1 matches the single release per window.
            SemaphoreSlim signal = new SemaphoreSlim(0, 1);

            await Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                DeletedInfoWindow = new Child(new DeletedMachinePalletData { DataContext = this });
                DeletedInfoWindow.Closed += (o, e) => { signal.Release(); };
                WindowsManager.OpenWindowDialog(DeletedInfoWindow, window, App.Resources.GetByKey("Entities.Bom.Properties.DeletedMachinePalletData.Label"));
            });

            await signal.WaitAsync();
            // Read after the wait, so it reflects whether Import ran before the window closed.
            return ShouldImport;
        }

        /// <summary>
        /// Thirteen fields are copied: pallet type and the strapped and wrapped flags go through
        /// Model properties, while the sizes, quantities, schema and wrapping and strapping ids go
        /// straight onto Model.Entity.BomRouting.
        /// </summary>
        private void _importOn(BomRoutingEditViewModel bomRoutingEditViewModel)
        {
            bomRoutingEditViewModel.Model.PalletTypeId = DeletedBomRouting.PalletTypeId;
            bomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = DeletedBomRouting.PalletOverallHeight;
            bomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength = DeletedBomRouting.PalletOverallLength;
            bomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth = DeletedBomRouting.PalletOverallWidth;
            bomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerPallet = DeletedBomRouting.QuantityPerPallet;
            bomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerBundle = DeletedBomRouting.QuantityPerBundle;
            bomRoutingEditViewModel.Model.Entity.BomRouting.LayersPerPallet = DeletedBomRouting.LayersPerPallet;
            bomRoutingEditViewModel.Model.Entity.BomRouting.BundlesPerLayer = DeletedBomRouting.BundlesPerLayer;
            bomRoutingEditViewModel.Model.Entity.BomRouting.PalletSchema = DeletedBomRouting.PalletSchema;
            bomRoutingEditViewModel.Model.IsPalletStrapped = DeletedBomRouting.IsPalletStrapped;
            bomRoutingEditViewModel.Model.IsPalletWrapped = DeletedBomRouting.IsPalletWrapped;
            bomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId = DeletedBomRouting.WrappingTypeId;
            bomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId = DeletedBomRouting.StrappingTypeId;
        }

		/// <summary>
		/// Reads only Model.Entity.BomRouting; fields not listed keep their defaults in the new
		/// instance.
		/// </summary>
		public static BomRouting ClonePalletization(BomRoutingEditViewModel bomRoutingEditViewModel)
		{
			return new BomRouting
			{
				PalletTypeId = bomRoutingEditViewModel.Model.Entity.BomRouting.PalletTypeId,
				PalletOverallHeight = bomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight,
				PalletOverallLength = bomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength,
				PalletOverallWidth = bomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth,
				QuantityPerPallet = bomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerPallet,
				QuantityPerBundle = bomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerBundle,
				LayersPerPallet = bomRoutingEditViewModel.Model.Entity.BomRouting.LayersPerPallet,
				BundlesPerLayer = bomRoutingEditViewModel.Model.Entity.BomRouting.BundlesPerLayer,
				PalletSchema = bomRoutingEditViewModel.Model.Entity.BomRouting.PalletSchema,
				IsPalletStrapped = bomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletStrapped,
				IsPalletWrapped = bomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletWrapped,
				WrappingTypeId = bomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId,
				StrappingTypeId = bomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId,
			};
		}

        private void Import()
        {
            // The flag must be set before Close, because closing raises Closed, which releases the
            // waiting task that reads ShouldImport.
            ShouldImport = true;
            DeletedInfoWindow.Close();
        }
    }
}
