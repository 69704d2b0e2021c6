/*
 * Backs the materials section of a BOM routing edit screen by lazily building child list view
 * models for materials, folding cartons, colors, cliches, paints and combined colors-and-paints,
 * each handed the routing's BomRoutingMaterials collection and DbContext. For printing machines
 * the constructor reads the machine's printing mode from the database and picks a flexo or offset
 * bulk-add control. The move commands reorder the selected color, paint or flexo item: they
 * renumber Sequence values, swap with the neighbour and move the collection entry. Every selection
 * change or move ends in ReloadCommands, which refreshes the move commands' can-execute state.
 */
using System;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.Interfaces;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.UserControls.BomRoutingMaterials;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels.BomRoutingMaterials
{
	public class BomRoutingMaterialsInnerViewModel : BaseViewModel
	{
		#region Properties

		/// <summary>
		/// Created on first access and then reused; the parameter is cast with as, so anything
		/// other than a BomRoutingMaterialModel reaches OpenNotes and CanOpenNotes as null and the
		/// command stays disabled.
		/// </summary>
		public DelegateCommand OpenNotesCommand { get { return _openNotesCommand ?? (_openNotesCommand = new DelegateCommand(param => OpenNotes(param as BomRoutingMaterialModel), param => CanOpenNotes(param as BomRoutingMaterialModel))); } }

		/// <summary>
		/// Same pattern as the notes command: a parameter that is not a BomRoutingMaterialModel
		/// arrives as null, which CanOpenAttachments rejects.
		/// </summary>
		public DelegateCommand OpenAttachmentsCommand { get { return _openAttachmentsCommand ?? (_openAttachmentsCommand = new DelegateCommand(param => OpenAttachments(param as BomRoutingMaterialModel), param => CanOpenAttachments(param as BomRoutingMaterialModel))); } }
		
		/// <summary>
		/// Execution ignores the parameter and acts on SelectedModel; only the can-execute check
		/// reads it, as a string where "true" disables the command. A non-string, non-null
		/// parameter would fail the (string) cast.
		/// </summary>
		public DelegateCommand MovePaintUpCommand { get { return _movePaintUpCommand ?? (_movePaintUpCommand = new DelegateCommand(param => MovePaintUp(), param => CanMovePaintUp((string)param))); } }

		/// <summary>
		/// Mirror of MovePaintUpCommand for the downward direction; the parameter again only gates
		/// can-execute.
		/// </summary>
		public DelegateCommand MovePaintDownCommand { get { return _movePaintDownCommand ?? (_movePaintDownCommand = new DelegateCommand(param => MovePaintDown(), param => CanMovePaintDown((string)param))); } }

		/// <summary>
		/// The string parameter chooses the list: "true" targets the combined flexo
		/// colors-and-paints list via SelectedFlexoModel, any other non-blank value targets the
		/// colors list via SelectedModel, and null or blank disables the command.
		/// </summary>
		public DelegateCommand MoveUpCommand { get { return _moveUpCommand ?? (_moveUpCommand = new DelegateCommand(param => MoveUp((string)param), param => CanMoveUp((string)param))); } }

		/// <summary>
		/// Same parameter convention as MoveUpCommand, moving the item one place toward the end
		/// instead.
		/// </summary>
		public DelegateCommand MoveDownCommand { get { return _moveDownCommand ?? (_moveDownCommand = new DelegateCommand(param => MoveDown((string)param), param => CanMoveDown((string)param))); } }

		/// <summary>
		/// Handed to the materials and folding cartons lists when they are first built; because the
		/// delegate is passed by value, assigning a new one afterwards does not reach lists that
		/// already exist.
		/// </summary>
		public System.Action UpdateBomWeight { get; set; }

		private DelegateCommand _openNotesCommand;

		private DelegateCommand _openAttachmentsCommand;

		private DelegateCommand _movePaintUpCommand;

		private DelegateCommand _movePaintDownCommand;

		private DelegateCommand _moveUpCommand;

		private DelegateCommand _moveDownCommand;

		private BomRoutingEditViewModel _bomRoutingEditView;

		public BomRoutingEditViewModel BomRoutingEditViewModel
		{
			get { return _bomRoutingEditView; }
			set
			{
				_bomRoutingEditView = value;
				NotifyPropertyChanged("BomRoutingEditViewModel");
			}
		}

		private BomRoutingMaterialsFoldingCartonsInnerEditableListViewModel _bomRoutingMaterialsFoldingCartonsInnerEditableListViewModel;
		/// <summary>
		/// Built lazily from the edit view model, its routing's BomRoutingMaterials, DbContext and
		/// UpdateBomWeight; the getter dereferences
		/// BomRoutingEditViewModel.Model.Entity.BomRouting, so the edit view model must be set
		/// before the first read.
		/// </summary>
		public BomRoutingMaterialsFoldingCartonsInnerEditableListViewModel BomRoutingMaterialsFoldingCartonsInnerEditableListViewModel
		{
			get
			{
				return _bomRoutingMaterialsFoldingCartonsInnerEditableListViewModel ??
					   (_bomRoutingMaterialsFoldingCartonsInnerEditableListViewModel = new BomRoutingMaterialsFoldingCartonsInnerEditableListViewModel(this.BomRoutingEditViewModel,
						   this.BomRoutingEditViewModel.Model.Entity.BomRouting.BomRoutingMaterials, DbContext, UpdateBomWeight));
			}
			set
			{
				_bomRoutingMaterialsFoldingCartonsInnerEditableListViewModel = value;
				NotifyPropertyChanged("BomRoutingMaterialsFoldingCartonsInnerEditableListViewModel");
			}
		}

		#region Materials

		private BomRoutingMaterialsInnerEditableListViewModel _bomRoutingMaterialsBaseInnerEditableListViewModel;
		/// <summary>
		/// Built on first read and handed the same BomRoutingMaterials collection object as every
		/// other list in this view model.
		/// </summary>
		public BomRoutingMaterialsInnerEditableListViewModel BomRoutingMaterialsInnerEditableListViewModel
		{
			get
			{
				return _bomRoutingMaterialsBaseInnerEditableListViewModel ??
					   (_bomRoutingMaterialsBaseInnerEditableListViewModel = new BomRoutingMaterialsInnerEditableListViewModel(this.BomRoutingEditViewModel,
						   this.BomRoutingEditViewModel.Model.Entity.BomRouting.BomRoutingMaterials, DbContext, UpdateBomWeight));
			}
			set
			{
				_bomRoutingMaterialsBaseInnerEditableListViewModel = value;
				NotifyPropertyChanged("BomRoutingMaterialsInnerEditableListViewModel");
			}
		}

		#endregion Materials

		#region Colors

		private BomRoutingMaterialsColorsInnerEditableListViewModel _bomRoutingMaterialsColorsInnerEditableListViewModel;
		/// <summary>
		/// MachinePrintingId is evaluated once, when this list is created, so the list keeps that
		/// printing mode even if the routing's machine changes later; each evaluation also runs a
		/// database query.
		/// </summary>
		public BomRoutingMaterialsColorsInnerEditableListViewModel BomRoutingMaterialsColorsInnerEditableListViewModel
		{
			get
			{
				return _bomRoutingMaterialsColorsInnerEditableListViewModel ?? (_bomRoutingMaterialsColorsInnerEditableListViewModel = new BomRoutingMaterialsColorsInnerEditableListViewModel(this.BomRoutingEditViewModel, this.BomRoutingEditViewModel.Model.Entity.BomRouting.BomRoutingMaterials, DbContext, MachinePrintingId));
			}
			set
			{
				_bomRoutingMaterialsColorsInnerEditableListViewModel = value;
				NotifyPropertyChanged("BomRoutingMaterialsColorsInnerEditableListViewModel");
			}
		}

		#endregion Colors

		#region Cliches

		private BomRoutingMaterialsClichesInnerEditableListViewModel _bomRoutingMaterialsClichesInnerEditableListViewModel;
		/// <summary>
		/// Unlike the other lists, this one receives this view model rather than the edit view
		/// model as its first argument, along with the printing mode read at creation.
		/// </summary>
		public BomRoutingMaterialsClichesInnerEditableListViewModel BomRoutingMaterialsClichesInnerEditableListViewModel
		{
			get
			{
				return _bomRoutingMaterialsClichesInnerEditableListViewModel ??
					(_bomRoutingMaterialsClichesInnerEditableListViewModel = new BomRoutingMaterialsClichesInnerEditableListViewModel(this,
						this.BomRoutingEditViewModel.Model.Entity.BomRouting.BomRoutingMaterials, DbContext, MachinePrintingId));
			}
			set
			{
				_bomRoutingMaterialsClichesInnerEditableListViewModel = value;
				NotifyPropertyChanged("BomRoutingMaterialsClichesInnerEditableListViewModel");
			}
		}

		#endregion Cliches

		#region Paints

		private BomRoutingMaterialsPaintsInnerEditableListViewModel _bomRoutingMaterialsPaintsInnerEditableListViewModel;
		/// <summary>
		/// The paints list takes no printing mode or weight callback, only the edit view model, the
		/// shared materials collection and DbContext.
		/// </summary>
		public BomRoutingMaterialsPaintsInnerEditableListViewModel BomRoutingMaterialsPaintsInnerEditableListViewModel
		{
			get
			{
				return _bomRoutingMaterialsPaintsInnerEditableListViewModel ??
					(_bomRoutingMaterialsPaintsInnerEditableListViewModel = new BomRoutingMaterialsPaintsInnerEditableListViewModel(this.BomRoutingEditViewModel,
						this.BomRoutingEditViewModel.Model.Entity.BomRouting.BomRoutingMaterials, DbContext));
			}
			set
			{
				_bomRoutingMaterialsPaintsInnerEditableListViewModel = value;
				NotifyPropertyChanged("BomRoutingMaterialsPaintsInnerEditableListViewModel");
			}
		}

		#region Colors & Paints

		private BomRoutingMaterialsColorsPaintsInnerEditableListViewModel _bomRoutingMaterialsColorsPaintsInnerEditableListViewModel;
		/// <summary>
		/// Source of the flexo move operations: its
		/// BomRoutingMaterialsColorsPaintsCollectionItemViewModels collection is where
		/// SelectedFlexoModel is looked up and reordered.
		/// </summary>
		public BomRoutingMaterialsColorsPaintsInnerEditableListViewModel BomRoutingMaterialsColorsPaintsInnerEditableListViewModel
		{
			get
			{
				return _bomRoutingMaterialsColorsPaintsInnerEditableListViewModel ?? (_bomRoutingMaterialsColorsPaintsInnerEditableListViewModel = new BomRoutingMaterialsColorsPaintsInnerEditableListViewModel(this.BomRoutingEditViewModel, this.BomRoutingEditViewModel.Model.Entity.BomRouting.BomRoutingMaterials, DbContext, MachinePrintingId));
			}
			set
			{
				_bomRoutingMaterialsColorsPaintsInnerEditableListViewModel = value;
				NotifyPropertyChanged("BomRoutingMaterialsColorsPaintsInnerEditableListViewModel");
			}
		}

		#endregion Colors & Paints

		#endregion Paints

		private System.Windows.Controls.UserControl _colorPaintList;
		/// <summary>
		/// Holds the bulk-add control chosen in the constructor; it stays null when the routing's
		/// machine is not a printing machine.
		/// </summary>
		public System.Windows.Controls.UserControl ColorPaintList
		{
			get { return _colorPaintList; }
			set
			{
				_colorPaintList = value;
				NotifyPropertyChanged("ColorPaintList");
			}
		}

		/// <summary>
		/// printing mode, offset 1 ili flexo 2
		/// </summary>
		public int MachinePrintingId
		{
			// Each read opens its own short-lived ErpDatabaseContainer on the selected connection
			// string instead of using DbContext, so machine data comes from the database rather
			// than from DbContext's tracked entities. No matching machine, a deleted machine or a
			// null PrintingMode all yield 0; a live machine with PrintingMode 2 yields 2.
			get
			{
				using (var databaseContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
				{
					int? result = (from machine in databaseContext.Machines
								   where !machine.IsDeleted && machine.Id == this.BomRoutingEditViewModel.Model.Entity.BomRouting.MachineId
								   select machine).FirstOrDefault()?.PrintingMode;

					return result ?? 0;
				}
			}
		}

		/// <summary>
		/// Holds the selected row of the colors or paints list as object; the move commands test
		/// its runtime type to decide which list it belongs to.
		/// </summary>
		public object SelectedModel
		{
			get
			{
				return _selectedModel;
			}
			set
			{
				// ReloadCommands runs on every assignment so the move buttons enable or disable
				// for the new selection.
				_selectedModel = value;
				ReloadCommands();
				NotifyPropertyChanged("SelectedModel");
			}
		}
		private object _selectedModel;

		/// <summary>
		/// Selection in the combined flexo list, kept separate from SelectedModel so the flexo and
		/// color/paint move commands each see their own selection.
		/// </summary>
		public BomRoutingMaterialsColorsPaintsCollectionItemViewModel SelectedFlexoModel
		{
			get
			{
				return _selectedFlexoModel;
			}
			set
			{
				_selectedFlexoModel = value;
				ReloadCommands();
				NotifyPropertyChanged("SelectedFlexoModel");
			}
		}
		private BomRoutingMaterialsColorsPaintsCollectionItemViewModel _selectedFlexoModel;

		/// <summary>
		/// Returns true only when the selected item exists and is not first in its list. Example:
		/// in a colors list of three, selecting position 0 gives false and position 1 or 2 gives
		/// true. A selected paint in the non-flexo branch gives false here, since paints have their
		/// own commands.
		/// </summary>
		private bool CanMoveUp(string isFlexo)
		{
			if (string.IsNullOrWhiteSpace(isFlexo))
				return false;

			if (isFlexo == "true")
			{
				if (SelectedFlexoModel == null)
					return false;
				else
					return BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels.IndexOf(SelectedFlexoModel) > 0;
			}
			else
			{
				if (SelectedModel == null)
					return false;

				if (SelectedModel is BomRoutingMaterialColorCollectionItemViewModel)
				{
					BomRoutingMaterialColorCollectionItemViewModel item = SelectedModel as BomRoutingMaterialColorCollectionItemViewModel;
					return item != null && BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel.IndexOf(item) > 0;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Relies on CanMoveUp having passed: the flexo branch passes SelectedFlexoModel without a
		/// null or type check, and the helpers read position prevIndex - 1, which is out of range
		/// for the first item.
		/// </summary>
		private void MoveUp(string isFlexo)
		{
			if (string.IsNullOrWhiteSpace(isFlexo))
				return;

			if (isFlexo == "true")
			{
				_moveBomRoutingMaterialsColorsPaint_UP(SelectedFlexoModel);
				ReloadCommands();
			}
			else
			{
				if (SelectedModel is BomRoutingMaterialColorCollectionItemViewModel)
				{
					BomRoutingMaterialColorCollectionItemViewModel item = SelectedModel as BomRoutingMaterialColorCollectionItemViewModel;
					_moveBomRoutingMaterialColor_UP(item);
				}

				// Reloaded even when nothing moved, so can-execute state catches up with the
				// current selection.
				ReloadCommands();
			}
		}

		/// <summary>
		/// The parameter is named isColor: "true" disables paint moves, as do null and blank.
		/// Otherwise the selection must be a paint item that is not first in the paints list.
		/// </summary>
		private bool CanMovePaintUp(string isColor)
		{
			if (SelectedModel == null || string.IsNullOrWhiteSpace(isColor) || isColor == "true")
				return false;

			if (SelectedModel is BomRoutingMaterialPaintCollectionItemViewModel)
			{
				BomRoutingMaterialPaintCollectionItemViewModel item = SelectedModel as BomRoutingMaterialPaintCollectionItemViewModel;
				return item != null && BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel.IndexOf(item) > 0;
			}
			else
				return false;
		}

		/// <summary>
		/// Moves only when the selection is a paint item; the static type of item makes the paint
		/// overload of _moveBomRoutingMaterialsColorsPaint_UP handle it.
		/// </summary>
		private void MovePaintUp()
		{
			if (SelectedModel is BomRoutingMaterialPaintCollectionItemViewModel)
			{
				BomRoutingMaterialPaintCollectionItemViewModel item = SelectedModel as BomRoutingMaterialPaintCollectionItemViewModel;
				_moveBomRoutingMaterialsColorsPaint_UP(item);
			}

			ReloadCommands();
		}

		/// <summary>
		/// Moves a flexo item one place up. The list is first renumbered so Sequence equals
		/// position, which keeps the swap meaningful even when stored values were duplicated or
		/// gapped. Example: sequences [5, 5, 9] with the item at position 2 become [0, 1, 2]; the
		/// swap gives the item 1 and its predecessor 2, and Move shifts the entry to position 1 so
		/// the collection order matches.
		/// </summary>
		private void _moveBomRoutingMaterialsColorsPaint_UP(BomRoutingMaterialsColorsPaintsCollectionItemViewModel item)
		{
			int index = 0;
			foreach (BomRoutingMaterialsColorsPaintsCollectionItemViewModel model in BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels)
			{
				model.Model.Entity.Sequence = index;
				index++;
			}
			// The caller must ensure the item sits at position 1 or later, because the next lines
			// index prevIndex - 1.
			int prevIndex = BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels.IndexOf(item);
			var tempSequence = BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[prevIndex].Model.Entity.Sequence;
			BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[prevIndex].Model.Entity.Sequence = BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[prevIndex - 1].Model.Entity.Sequence;
			BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[prevIndex - 1].Model.Entity.Sequence = tempSequence;
			BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels.Move(prevIndex, prevIndex - 1);
		}

		/// <summary>
		/// Same renumber, swap and move steps as the flexo helper, applied to the colors list;
		/// every color's Sequence is rewritten, not just the two swapped ones.
		/// </summary>
		private void _moveBomRoutingMaterialColor_UP(BomRoutingMaterialColorCollectionItemViewModel item)
		{
			int index = 0;
			foreach (BomRoutingMaterialColorCollectionItemViewModel model in BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel)
			{
				model.Model.Entity.Sequence = index;
				index++;
			}
			int prevIndex = BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel.IndexOf(item);
			var tempSequence = BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[prevIndex].Model.Entity.Sequence;
			BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[prevIndex].Model.Entity.Sequence = BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[prevIndex - 1].Model.Entity.Sequence;
			BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[prevIndex - 1].Model.Entity.Sequence = tempSequence;
			BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel.Move(prevIndex, prevIndex - 1);
		}

		/// <summary>
		/// Paint overload with the same steps on the paints list; it shares its name with the flexo
		/// helper and is chosen by the argument's type.
		/// </summary>
		private void _moveBomRoutingMaterialsColorsPaint_UP(BomRoutingMaterialPaintCollectionItemViewModel item)
		{
			int index = 0;
			foreach (BomRoutingMaterialPaintCollectionItemViewModel model in BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel)
			{
				model.Model.Entity.Sequence = index;
				index++;
			}
			int prevIndex = BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel.IndexOf(item);
			var tempSequence = BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[prevIndex].Model.Entity.Sequence;
			BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[prevIndex].Model.Entity.Sequence = BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[prevIndex - 1].Model.Entity.Sequence;
			BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[prevIndex - 1].Model.Entity.Sequence = tempSequence;
			BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel.Move(prevIndex, prevIndex - 1);
		}

		/// <summary>
		/// True only when the selected item is found before the last position. Example: with four
		/// colors, positions 0 to 2 allow moving down and position 3 does not.
		/// </summary>
		private bool CanMoveDown(string isFlexo)
		{
			if (string.IsNullOrWhiteSpace(isFlexo))
				return false;

			if (isFlexo == "true")
			{
				if (SelectedFlexoModel == null)
					return false;
				else
					return BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels.IndexOf(SelectedFlexoModel) < BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels.Count - 1;
			}
			else
			{
				if (SelectedModel == null)
					return false;

				if (SelectedModel is BomRoutingMaterialColorCollectionItemViewModel)
				{
					BomRoutingMaterialColorCollectionItemViewModel item = SelectedModel as BomRoutingMaterialColorCollectionItemViewModel;
					return item != null && BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel.IndexOf(item) < BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel.Count - 1;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Like MoveUp, it depends on CanMoveDown: the helpers read position moveIndex + 1, which
		/// is past the end for the last item.
		/// </summary>
		private void MoveDown(string isFlexo)
		{
			if (string.IsNullOrWhiteSpace(isFlexo))
				return;

			if (isFlexo == "true")
			{
				_moveBomRoutingMaterialsColorsPaint_DOWN(SelectedFlexoModel);
				ReloadCommands();
			}
			else
			{
				if (SelectedModel is BomRoutingMaterialColorCollectionItemViewModel)
				{
					BomRoutingMaterialColorCollectionItemViewModel item = SelectedModel as BomRoutingMaterialColorCollectionItemViewModel;
					_moveBomRoutingMaterialColor_DOWN(item);
				}

				ReloadCommands();
			}
		}

		/// <summary>
		/// Mirror of CanMovePaintUp: disabled for a "true", blank or null parameter, otherwise
		/// allowed when the selected paint is not last.
		/// </summary>
		private bool CanMovePaintDown(string isColor)
		{
			if (SelectedModel == null || string.IsNullOrWhiteSpace(isColor) || isColor == "true")
				return false;

			if (SelectedModel is BomRoutingMaterialPaintCollectionItemViewModel)
			{
				BomRoutingMaterialPaintCollectionItemViewModel item = SelectedModel as BomRoutingMaterialPaintCollectionItemViewModel;
				return item != null && BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel.IndexOf(item) < BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel.Count - 1;
			}
			else
				return false;
		}

		/// <summary>
		/// Acts only on a paint selection; any other selection leaves the lists unchanged but still
		/// refreshes the commands.
		/// </summary>
		private void MovePaintDown()
		{
			if (SelectedModel is BomRoutingMaterialPaintCollectionItemViewModel)
			{
				BomRoutingMaterialPaintCollectionItemViewModel item = SelectedModel as BomRoutingMaterialPaintCollectionItemViewModel;
				_moveBomRoutingMaterialsColorsPaint_DOWN(item);
			}

			ReloadCommands();
		}

		/// <summary>
		/// Moves a flexo item one place down after renumbering Sequence to 0 through n-1. Example:
		/// with the item at position 1 of three, it takes Sequence 2, the next item takes 1, and
		/// the entry moves to position 2.
		/// </summary>
		private void _moveBomRoutingMaterialsColorsPaint_DOWN(BomRoutingMaterialsColorsPaintsCollectionItemViewModel item)
		{
			int index = 0;
			foreach (BomRoutingMaterialsColorsPaintsCollectionItemViewModel model in BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels)
			{
				model.Model.Entity.Sequence = index;
				index++;
			}
			int moveIndex = BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels.IndexOf(item);
			var tempSequence = BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[moveIndex].Model.Entity.Sequence;
			BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[moveIndex].Model.Entity.Sequence = BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[moveIndex + 1].Model.Entity.Sequence;
			BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels[moveIndex + 1].Model.Entity.Sequence = tempSequence;
			BomRoutingMaterialsColorsPaintsInnerEditableListViewModel.BomRoutingMaterialsColorsPaintsCollectionItemViewModels.Move(moveIndex, moveIndex + 1);
		}

		/// <summary>
		/// Downward counterpart of _moveBomRoutingMaterialColor_UP on the colors list.
		/// </summary>
		private void _moveBomRoutingMaterialColor_DOWN(BomRoutingMaterialColorCollectionItemViewModel item)
		{
			int index = 0;
			foreach (BomRoutingMaterialColorCollectionItemViewModel model in BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel)
			{
				model.Model.Entity.Sequence = index;
				index++;
			}
			int moveIndex = BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel.IndexOf(item);
			var tempSequence = BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[moveIndex].Model.Entity.Sequence;
			BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[moveIndex].Model.Entity.Sequence = BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[moveIndex + 1].Model.Entity.Sequence;
			BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel[moveIndex + 1].Model.Entity.Sequence = tempSequence;
			BomRoutingMaterialsColorsInnerEditableListViewModel.BomRoutingMaterialColorCollectionItemViewModel.Move(moveIndex, moveIndex + 1);
		}

		/// <summary>
		/// Downward paint overload, chosen over the flexo one by the argument's type.
		/// </summary>
		private void _moveBomRoutingMaterialsColorsPaint_DOWN(BomRoutingMaterialPaintCollectionItemViewModel item)
		{
			int index = 0;
			foreach (BomRoutingMaterialPaintCollectionItemViewModel model in BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel)
			{
				model.Model.Entity.Sequence = index;
				index++;
			}
			int moveIndex = BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel.IndexOf(item);
			var tempSequence = BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[moveIndex].Model.Entity.Sequence;
			BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[moveIndex].Model.Entity.Sequence = BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[moveIndex + 1].Model.Entity.Sequence;
			BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel[moveIndex + 1].Model.Entity.Sequence = tempSequence;
			BomRoutingMaterialsPaintsInnerEditableListViewModel.BomRoutingMaterialPaintCollectionItemViewModel.Move(moveIndex, moveIndex + 1);
		}

		/// <summary>
		/// Only the four move commands are refreshed; the notes and attachments commands are not
		/// raised here.
		/// </summary>
		public void ReloadCommands()
		{
			MoveUpCommand.RaiseCanExecuteChanged();
			MoveDownCommand.RaiseCanExecuteChanged();
			MovePaintDownCommand.RaiseCanExecuteChanged();
			MovePaintUpCommand.RaiseCanExecuteChanged();
		}

		#endregion Properties

		/// <summary>
		/// Sets BomRoutingEditViewModel, DbContext and UpdateBomWeight before any lazy list
		/// property can be read, since those getters use all three.
		/// </summary>
		public BomRoutingMaterialsInnerViewModel(BomRoutingEditViewModel bomRoutingEditViewModel, ErpDatabaseContainer dbContext, Action updateBomWeight) :
		base(true)
		{
			BomRoutingEditViewModel = bomRoutingEditViewModel;

			DbContext = dbContext;

			UpdateBomWeight = updateBomWeight;

			// Only printing machines get a bulk-add control; for other machines ColorPaintList
			// keeps its default null.
			if (bomRoutingEditViewModel.IsPrintingMachine)
			{
				_ = MachinePrintingId;

				// A printing mode of 2 selects the flexo control and any other value, including 0
				// for a machine that was not found, selects the offset one; each MachinePrintingId
				// read is a separate database query.
				if (MachinePrintingId == 2)
				{
					ColorPaintList = new BomRoutingMaterialsBulkAddFlexo(this);
				}
				else
				{
					ColorPaintList = new BomRoutingMaterialsBulkAddOffset(this);
				}
			}
		}

		#region Commands

		#region Notes

		/// <summary>
		/// Enabled only for a row with an entity whose ProductId is not rejected by
		/// MathExtensions.IsNullOrZero, so rows without a product cannot open notes.
		/// </summary>
		public bool CanOpenNotes(BomRoutingMaterialModel param)
		{
			if (param == null)
				return false;

			if (param.Entity == null)
				return false;

			if (MathExtensions.IsNullOrZero(param.Entity.ProductId))
				return false;

			return true;
		}

		/// <summary>
		/// Checks only for a null row and relies on CanOpenNotes for a non-null Entity and a usable
		/// ProductId. It builds a notes view model over DbContext's NoteUsages and Notes for a
		/// ProductModel of that product, then passes the window, this view model's Window and the
		/// localized title to WindowsManager.OpenWindowDialog.
		/// </summary>
		public void OpenNotes(BomRoutingMaterialModel param)
		{
			if (param == null)
				return;

			NotesViewModel<Product, ProductModel> notesViewModel = new NotesViewModel<Product, ProductModel>(DbContext.NoteUsages, DbContext.Notes, new ProductModel(param.Entity.ProductId, DbContext));
			var NotesWindow = new NotesWindow(notesViewModel);
			WindowsManager.OpenWindowDialog(NotesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
		}

		#endregion Notes

		#region Attachments

		/// <summary>
		/// Same checks as CanOpenNotes, so notes and attachments are enabled for exactly the same
		/// rows.
		/// </summary>
		public bool CanOpenAttachments(BomRoutingMaterialModel param)
		{
			if (param == null)
				return false;

			if (param.Entity == null)
				return false;

			if (MathExtensions.IsNullOrZero(param.Entity.ProductId))
				return false;

			return true;
		}

		/// <summary>
		/// Same flow as OpenNotes, using AttachmentTypes and Attachments from DbContext and the
		/// attachments title resource.
		/// </summary>
		public void OpenAttachments(BomRoutingMaterialModel param)
		{
			if (param == null)
				return;

			AttachmentsViewModel<Product, ProductModel> notesViewModel = new AttachmentsViewModel<Product, ProductModel>(DbContext.AttachmentTypes, DbContext.Attachments, new ProductModel(param.Entity.ProductId, DbContext));
			var NotesWindow = new AttachmentsWindow(notesViewModel);
			WindowsManager.OpenWindowDialog(NotesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
		}

		#endregion Attachments

		#endregion Commands
		
		/// <summary>
		/// Empty override: a culture change triggers no work in this view model.
		/// </summary>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
		{
		}
	}
}
