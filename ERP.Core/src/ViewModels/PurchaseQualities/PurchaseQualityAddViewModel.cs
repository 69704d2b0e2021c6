/*
 * Drives the dialog that adds a purchase quality: it edits a PurchaseQualityModel and saves it
 * through the shared DbContext. A supplier search list and two colour lookups are built on first
 * binding and then cached. Saving refreshes the list that opened the dialog, if there is one, and
 * reports the outcome through the window's message queue. Cancelling closes the dialog on the
 * application's dispatcher.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.PurchaseQualities
{
	public class PurchaseQualityAddViewModel : BaseAddViewModel<PurchaseQualityModel, PurchaseQuality>
	{
		/// <summary>
		/// Created once with whatever Window holds at the first read, then kept for the life of the
		/// dialog.
		/// </summary>
		private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        public PurchaseQualityAddViewModel(IEditableListViewModel<PurchaseQualityModel, PurchaseQuality> editableListViewModel, PurchaseQualityModel model)
            : base(editableListViewModel, model)
        {
        }

        /// <summary>
        /// Maps combo item ids to display names for the non-deleted items of the "PaperTypeColors"
        /// combo box. Each name is looked up by its resource key, with the stored Name as fallback.
        /// An empty result is cached as well, so the query runs at most once per dialog.
        /// </summary>
        private Dictionary<int, string> _innerlinerColorsComboItems;

        public Dictionary<int, string> InnerlinerColorsComboItems
        {
            get
            {
                if (_innerlinerColorsComboItems == null)
                {
                    _innerlinerColorsComboItems = DbContext.ComboBoxItems
                        .Include(nameof(ComboBox))
                        .Where(x => !x.IsDeleted && x.ComboBox.Description == "PaperTypeColors")
                        .ToDictionary(x => x.Id,
                            x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }

                return _innerlinerColorsComboItems;
            }
        }

        /// <summary>
        /// Built by the same query as the inner liner list, so both colour combo boxes offer the
        /// same entries.
        /// </summary>
        private Dictionary<int, string> _outerlinerColorsComboItems;

        public Dictionary<int, string> OuterlinerColorsComboItems
        {
            get
            {
                if (_outerlinerColorsComboItems == null)
                {
                    _outerlinerColorsComboItems = DbContext.ComboBoxItems
                        .Include(nameof(ComboBox))
                        .Where(x => !x.IsDeleted && x.ComboBox.Description == "PaperTypeColors")
                        .ToDictionary(x => x.Id,
                            x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                }

                return _outerlinerColorsComboItems;
            }
        }

        public override async Task<bool> SaveAsync()
		{
			// A null result from Model.Save is treated as a failed save and leads to the error
			// message below.
			PurchaseQuality item = Model.Save(DbContext);

			if (item != null)
			{
				// Re-running the source list's filter lets the new record show up there; the
				// dialog may also be opened without a source list, which skips this step.
				if (SourceEditableListViewModel != null)
				{
					SourceEditableListViewModel.Filter();
				}

				await Window.Dispatcher.Invoke(async () =>
				{
					Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
				});

                return true;
			}

			// The error message uses an empty string as the fallback text when the resource key is
			// missing.
			await Window.Dispatcher.Invoke(async () =>
			{
				Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
			});

            return false;
        }

		/// <summary>
		/// Closing runs through the application dispatcher, so the dialog is closed on the UI
		/// thread.
		/// </summary>
		public override async Task CancelAsync()
		{
			await System.Windows.Application.Current.Dispatcher.Invoke(async () =>
			{
				CloseDialog();
			});
		}
	}
}
