/*
 * Tracks, for thirteen BOM dimension fields, whether each is still open (true) or blocked (false)
 * by data from a chosen cutter product. EvaluateFieldsFromCutter resets every flag to true, loads
 * the cutter with its tools, and clears the flag for each dimension that the cutter or its first
 * non-deleted tool supplies as a non-zero value. It then calls _notifyProperties so bindings see
 * the new state. The flags are plain auto-properties, so change notification happens only through
 * _notifyProperties, and HasAnyBlocks is true as soon as any flag is false.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels.Boms
{
	public class BomViewModelFieldsManagement : BaseViewModel
	{
		public bool ToolLength { get; set; } = true;
		public bool ToolWidth { get; set; } = true;
		public bool SheetWidth { get; set; } = true;
		public bool SheetLength { get; set; } = true;
		public bool PieceWidth { get; set; } = true;
		public bool PieceLength { get; set; } = true;
		public bool BoxInternalWidth { get; set; } = true;
		public bool BoxInternalHeight { get; set; } = true;
		public bool BoxInternalLength { get; set; } = true;
		public bool BoxWidth { get; set; } = true;
		public bool BoxHeight { get; set; } = true;
		public bool BoxLength { get; set; } = true;
		public bool M2Conai { get; set; } = true;
		public bool HasAnyBlocks => !ToolLength || !ToolWidth || !SheetWidth || !SheetLength || !PieceWidth || !PieceLength || !BoxInternalWidth || !BoxInternalHeight || !BoxInternalLength || !BoxWidth || !BoxHeight || !BoxLength || !M2Conai;

		public BomViewModelFieldsManagement() : base(true)
		{
		}

		public void EvaluateFieldsFromCutter(int cutterId)
		{
			// When the ManufacturingInformations.OverrideDataOnBom setting is false the method
			// returns before resetting or notifying, so the flags keep whatever values they
			// already had.
			var overrideDataOnBom = AppSettings.GetValue<bool>("ManufacturingInformations.OverrideDataOnBom");

			if (!overrideDataOnBom)
			{
				return;
			}

			// The reset comes first so flags cleared by a previously evaluated cutter do not carry
			// over. Every later exit path calls _notifyProperties so the reset reaches the
			// bindings.
			ResetProperties();

			// cutterId is an int, so this branch is taken only for 0, which leaves every field
			// open.
			if (((int?)cutterId).IsNullOrZero())
			{
				_notifyProperties();
				return;
			}

			// The context lives only for this block and is disposed before the final notification.
			// Tools is included because the checks below read them.
			using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
			{
				var cutter = dbContext.Products.Include(nameof(Product.ProductGroup)).Include("Tools").Include($"{nameof(Product.ProductGroup)}.Material").AsNoTracking().Where(x => x.Id == cutterId).FirstOrDefault();

				// An id with no matching product leaves all fields open.
				if (cutter == null)
				{
					_notifyProperties();
					return;
				}

				// All fields also stay open when the cutter has no tools or every tool is deleted;
				// past this check First below always finds a tool.
				if (!cutter.Tools.Any(x => !x.IsDeleted))
				{
					_notifyProperties();
					return;
				}

				// Only the first non-deleted tool, in the order the collection returns them, is
				// consulted.
				var boxTool = cutter.Tools.Where(x => !x.IsDeleted).First();

				if (boxTool == null)
				{
					_notifyProperties();
					return;
				}

				// Each check treats null and 0 alike as no value; only a non-zero value clears a
				// flag, and nothing below sets a flag back to true.
				if (cutter.Dimension1 != null && cutter.Dimension1 != 0)
				{
					ToolLength = false;
				}

				if (cutter.Dimension2 != null && cutter.Dimension2 != 0)
				{
					ToolWidth = false;
				}

				if (boxTool != null)
				{
					if (boxTool.M2Conai != null && boxTool.M2Conai != 0)
					{
						M2Conai = false;
					}

					if (boxTool.SheetGrossSize1 != null && boxTool.SheetGrossSize1 != 0)
					{
						SheetWidth = false;
					}

					if (boxTool.SheetGrossSize2 != null && boxTool.SheetGrossSize2 != 0)
					{
						SheetLength = false;
					}

					// ToolWidth and ToolLength can each be cleared from two sources: width by the
					// cutter's Dimension2 or the tool's SheetNetSize1, length by Dimension1 or
					// SheetNetSize2. Example: Dimension1 0, Dimension2 null, SheetNetSize1 null
					// and SheetNetSize2 1200 leave ToolWidth true and set ToolLength false.
					if (boxTool.SheetNetSize1 != null && boxTool.SheetNetSize1 != 0)
					{
						ToolWidth = false;
					}

					if (boxTool.SheetNetSize2 != null && boxTool.SheetNetSize2 != 0)
					{
						ToolLength = false;
					}

					if (boxTool.PieceSize1 != null && boxTool.PieceSize1 != 0)
					{
						PieceWidth = false;
					}

					if (boxTool.PieceSize2 != null && boxTool.PieceSize2 != 0)
					{
						PieceLength = false;
					}

					if (boxTool.BoxInternalWidth != null && boxTool.BoxInternalWidth != 0)
					{
						BoxInternalWidth = false;
					}

					if (boxTool.BoxInternalHeight != null && boxTool.BoxInternalHeight != 0)
					{
						BoxInternalHeight = false;
					}

					if (boxTool.BoxInternalLength != null && boxTool.BoxInternalLength != 0)
					{
						BoxInternalLength = false;
					}

					if (boxTool.BoxWidth != null && boxTool.BoxWidth != 0)
					{
						BoxWidth = false;
					}

					if (boxTool.BoxHeight != null && boxTool.BoxHeight != 0)
					{
						BoxHeight = false;
					}

					if (boxTool.BoxLength != null && boxTool.BoxLength != 0)
					{
						BoxLength = false;
					}
				}
			}

			_notifyProperties();
		}


		/// <summary>
		/// Raises a change for each of the thirteen flags by name; each string must match its
		/// property name for bound views to refresh.
		/// </summary>
		private void _notifyProperties()
		{
			NotifyPropertyChanged("M2Conai");
			NotifyPropertyChanged("ToolLength");
			NotifyPropertyChanged("ToolWidth");
			NotifyPropertyChanged("SheetWidth");
			NotifyPropertyChanged("SheetLength");
			NotifyPropertyChanged("PieceWidth");
			NotifyPropertyChanged("PieceLength");
			NotifyPropertyChanged("BoxInternalWidth");
			NotifyPropertyChanged("BoxInternalHeight");
			NotifyPropertyChanged("BoxInternalLength");
			NotifyPropertyChanged("BoxWidth");
			NotifyPropertyChanged("BoxHeight");
			NotifyPropertyChanged("BoxLength");
		}


		/// <summary>
		/// Sets every flag back to true without raising change notifications. A notification must
		/// follow, as in EvaluateFieldsFromCutter, for bound views to see the change.
		/// </summary>
		public void ResetProperties()
		{
			M2Conai = true;
			ToolLength = true;
			ToolWidth = true;
			SheetWidth = true;
			SheetLength = true;
			PieceWidth = true;
			PieceLength = true;
			BoxInternalWidth = true;
			BoxInternalHeight = true;
			BoxInternalLength = true;
			BoxWidth = true;
			BoxHeight = true;
			BoxLength = true;
		}


		/// <summary>
		/// No culture-dependent text is held here, so a culture change needs no action.
		/// </summary>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}
	}
}
