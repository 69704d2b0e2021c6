/*
 * Loads one purchase request or requirement by id, builds the validation sequence of rules that
 * applies to it, and lets the signed-in user validate, reject or notify through bound commands.
 * InitializeViewModel fills Entity, the matching editable-list row and the PurchaseValidationRules
 * collection, and a newer load cancels an older one through the shared token source. Each
 * command's can-execute check is re-evaluated on every validation tick. After an action succeeds,
 * the view model stores a ValidationResultItem describing it and then calls Close, so the closer
 * can read that result.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.Helpers;

namespace ERP.Core.ViewModels.PurchaseValidationRules
{
    /// <summary>
    /// Type is expected to be Requirement or PurchaseRequest, since the loading and action code
    /// branches only on those two types.
    /// </summary>
    public class PurchaseValidationSequenceViewModel<Type> : BaseViewModel where Type : BaseEntity
    {
		#region Properties
		private CancellationTokenSource _cancellationTokenSource;
		public CancellationTokenSource CancellationTokenSource
		{
			get
			{
				// Created lazily, so setting the property to null after a cancel makes the next
				// read hand out a fresh, uncancelled source.
				if (_cancellationTokenSource == null)
                {
					_cancellationTokenSource = new CancellationTokenSource();
                } 
				return _cancellationTokenSource;
			}
			set => _cancellationTokenSource = value;
		}

		private bool _isLoading;
		public bool IsLoading
		{
			get => _isLoading;
			set
			{
				_isLoading = value;
				NotifyPropertyChanged(nameof(IsLoading));
			}
		}

		private ObservableCollection<ParsedPurchaseValidationRuleWrapper> _purchaseValidationRules;
		public ObservableCollection<ParsedPurchaseValidationRuleWrapper> PurchaseValidationRules
		{
			get
			{
				if (_purchaseValidationRules == null)
				{
					_purchaseValidationRules = new ObservableCollection<ParsedPurchaseValidationRuleWrapper>();
				}
				return _purchaseValidationRules;
			}
		}

		private DelegateCommand _validateCommand;
		public DelegateCommand ValidateCommand
		{
			get
			{
				if (_validateCommand == null)
					_validateCommand = new DelegateCommand((param) => Validate(param as ParsedPurchaseValidationRuleWrapper), (param) => CanValidate(param as ParsedPurchaseValidationRuleWrapper));
				return _validateCommand;
			}
		}

		private DelegateCommand _rejectCommand;
		public DelegateCommand RejectCommand
		{
			get
			{
				if (_rejectCommand == null)
					_rejectCommand = new DelegateCommand((param) => Reject(param as ParsedPurchaseValidationRuleWrapper), (param) => CanReject(param as ParsedPurchaseValidationRuleWrapper));
				return _rejectCommand;
			}
		}

		private DelegateCommand _notifyCommand;
		public DelegateCommand NotifyCommand
		{
			get
			{
				if (_notifyCommand == null)
					_notifyCommand = new DelegateCommand((param) => Notify(param as ParsedPurchaseValidationRuleWrapper), (param) => CanNotify(param as ParsedPurchaseValidationRuleWrapper));
				return _notifyCommand;
			}
		}

		/// <summary>
		/// RequirementItem wins when set, even if its Amount is null (giving 0), and
		/// PurchaseRequestItem is consulted only otherwise; with neither loaded the amount is 0.
		/// </summary>
		public decimal Amount
        {
			get
			{
				if (RequirementItem != null) return RequirementItem.Amount ?? 0;
				if (PurchaseRequestItem != null) return PurchaseRequestItem.Amount ?? 0;
				return 0;
			}
        }

		private RequirementItem _requirementItem;
		public RequirementItem RequirementItem
		{
			get => _requirementItem;
			set
			{
				// Runs the assignment and notifications on the current thread's dispatcher, and
				// Amount is raised as well because it derives from this row.
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_requirementItem = value;
					NotifyPropertyChanged(nameof(RequirementItem));
					NotifyPropertyChanged(nameof(Amount));
				});
			}
		}

		private PurchaseRequestItem _purchaseRequestItem;
		public PurchaseRequestItem PurchaseRequestItem
		{
			get => _purchaseRequestItem;
			set
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_purchaseRequestItem = value;
					NotifyPropertyChanged(nameof(PurchaseRequestItem));
					NotifyPropertyChanged(nameof(Amount));
				});
			}
		}

		public Type Entity { get; set; }

		private ValidationResultItem _validationResultItem;
		public ValidationResultItem ValidationResultItem
		{
			get
			{
				// Until an action replaces it, the result defaults to a Close action with no
				// required action, built from Entity.Id, so Entity must already be loaded when
				// this is first read.
				if (_validationResultItem == null)
				{
					_validationResultItem = new ValidationResultItem()
					{
						EntityId = Entity.Id,
						ValidationActionType = ValidationActionType.Close,
						RequiredActionType = RequiredActionType.None
					};
				}
				
				return _validationResultItem;
			}
			set
			{
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					_validationResultItem = value;
					NotifyPropertyChanged(nameof(ValidationResultItem));
				});
			}
		}

		/// <summary>
		/// Called with this view model after a validate, reject or notify has stored its result.
		/// </summary>
		public Action<PurchaseValidationSequenceViewModel<Type>> Close { get; set; }
		#endregion

		/// <summary>
		/// Holds CancellationToken.None whenever no load is in flight, which is how
		/// InitializeViewModel tells whether an earlier load needs cancelling.
		/// </summary>
		CancellationToken _currentCancellationToken = CancellationToken.None;

		#region Constructors
		/// <summary>
		/// Neither loads data nor sets Close, both of which are left to the caller.
		/// </summary>
		public PurchaseValidationSequenceViewModel() : base(true) { }

		/// <summary>
		/// The load is started without being awaited, so the constructor returns at once while
		/// IsLoading shows progress, and the default closer shuts the hosting window.
		/// </summary>
		public PurchaseValidationSequenceViewModel(int entityId) : base(true)
        {
			_ = InitializeViewModel(entityId);
			Close = _close;
		}

		public PurchaseValidationSequenceViewModel(int entityId, Action<PurchaseValidationSequenceViewModel<Type>> close) : base(true)
		{
			_ = InitializeViewModel(entityId);
			Close = close;
		}

		/// <summary>
		/// Assumes the base Window property holds a WPF Window.
		/// </summary>
		private void _close(PurchaseValidationSequenceViewModel<Type> obj)
        {
			((System.Windows.Window)Window).Close();
        }

        /// <summary>
        /// The command can-execute results depend on Amount and on each rule's state, which change
        /// without a command event, so the tick forces the bound buttons to re-query them.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
			NotifyCommand.RaiseCanExecuteChanged();
			ValidateCommand.RaiseCanExecuteChanged();
			RejectCommand.RaiseCanExecuteChanged();

			return base.OnValidationTickElapsed();
        }

		/// <summary>
		/// Replaces the previous contents with the sequence for entityId.
		/// </summary>
		public async Task InitializeViewModel(int entityId)
        {
			// A non-None token means an earlier call is still loading; its source is cancelled,
			// disposed and cleared so its pending queries stop and this call takes a new token.
			if (_currentCancellationToken != CancellationToken.None)
			{
				CancellationTokenSource.Cancel();
				CancellationTokenSource.Dispose();
				CancellationTokenSource = null;
			}
			PurchaseValidationRules.Clear();
			Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = true);

			await Task.Delay(200); //Add a delay to wait in case the calling code has been debounced
			// The token is taken only after the delay, so a call that arrives during another
			// call's delay cancels that earlier load.
			_currentCancellationToken = CancellationTokenSource.Token;

			try
			{
				// Product is included because its ProductGroupId is read below, and FirstAsync
				// throws when no row has this id, which lands in the catch.
				Entity = await DbContext.Set<Type>().Where(x => x.Id == entityId).Include("Product").FirstAsync(_currentCancellationToken);

				using (ViewsDbContext viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
				{
					// Only the editable-list row matching the entity's actual type is fetched,
					// feeding Amount.
					if (Entity is Requirement) RequirementItem = await viewsDbContext.RequirementsEditableList.Where(x => x.Id == Entity.Id).FirstOrDefaultAsync(_currentCancellationToken);
					if (Entity is PurchaseRequest) PurchaseRequestItem = await viewsDbContext.PurchaseRequestsEditableList.Where(x => x.Id == Entity.Id).FirstOrDefaultAsync(_currentCancellationToken);
				}

				int? productSpecificationGroupId = Entity is Requirement ? (Entity as Requirement).Product.ProductGroupId : (Entity as PurchaseRequest).Product.ProductGroupId;
				int? productGroupId = Entity is Requirement ? (Entity as Requirement).Product.ProductGroupId : (Entity as PurchaseRequest).Product.ProductGroupId;
				int? applicantUserId = Entity is Requirement ? (Entity as Requirement).ApplicantUserId : (Entity as PurchaseRequest).ApplicantUserId;

				// The rules are looked up from the applicant user and the product group values.
				List<ParsedPurchaseValidationRule> validationRules = await PurchaseValidationHelper.GetValidationSequence((int)applicantUserId, productGroupId, productSpecificationGroupId, null, _currentCancellationToken);

				//Only show the sequence when the signed in user takes part in it
				if (!validationRules.Any(x => x.UserId == SessionHandler.CurrentSession.UserId)) validationRules.Clear();

				// Each wrapper is added before its limits load, so rows appear in order while
				// their limits are still being fetched.
				foreach (ParsedPurchaseValidationRule item in validationRules)
				{
					ParsedPurchaseValidationRuleWrapper parsedPurchaseValidationRuleWrapper = new ParsedPurchaseValidationRuleWrapper(item);
					PurchaseValidationRules.Add(parsedPurchaseValidationRuleWrapper);
					await parsedPurchaseValidationRuleWrapper.LoadLimits();
				}

				// Marks the load finished so a later call does not cancel a completed source.
				_currentCancellationToken = CancellationToken.None;
				Dispatcher.CurrentDispatcher.Invoke(() =>
				{
					IsLoading = false;
					NotifyPropertyChanged(nameof(PurchaseValidationRules));
				});
			}
			catch (Exception)
			{
				// Any failure, including cancellation by a newer call, only clears the loading
				// flag and leaves whatever rules were already added.
				Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = false);
			}
		}
		#endregion

		#region Validation Procedure
		/// <summary>
		/// Null arrives when the command parameter is not a wrapper; otherwise the rule decides
		/// using the loaded Amount.
		/// </summary>
		public bool CanValidate(ParsedPurchaseValidationRuleWrapper parsedPurchaseValidationRuleWrapper)
		{
			if (parsedPurchaseValidationRuleWrapper == null) return false;
			return parsedPurchaseValidationRuleWrapper.CanValidate(Amount);
		}

		public async Task Validate(ParsedPurchaseValidationRuleWrapper parsedPurchaseValidationRuleWrapper)
		{
			// Exactly one of the two ids is set, matching Entity's runtime type, and the other
			// stays null.
			int? requirementId = ((Entity is Requirement) ? Entity.Id : (int?)null);
			int? purchaseRequestId = ((Entity is PurchaseRequest) ? Entity.Id : (int?)null);
			// The id returned by the wrapper is kept in the result so the closer can refer to the
			// saved validation.
			int purchaseValidationId = await parsedPurchaseValidationRuleWrapper.Validate(purchaseRequestId, requirementId);
			ValidationResultItem = new ValidationResultItem()
			{
				EntityId = Entity.Id,
				PurchaseValidationId = purchaseValidationId,
				RequiredActionType = RequiredActionType.Log,
				ValidationActionType = ValidationActionType.Validate
			};
			// The result is assigned before Close runs so the closer sees this action rather than
			// the default.
			Close.Invoke(this);
		}
		#endregion

		#region Rejection Procedure
		public bool CanReject(ParsedPurchaseValidationRuleWrapper parsedPurchaseValidationRuleWrapper)
		{
			if (parsedPurchaseValidationRuleWrapper == null) return false;
			return parsedPurchaseValidationRuleWrapper.CanReject();

		}

		public async Task Reject(ParsedPurchaseValidationRuleWrapper parsedPurchaseValidationRuleWrapper)
		{
			int? requirementId = ((Entity is Requirement) ? Entity.Id : (int?)null);
			int? purchaseRequestId = ((Entity is PurchaseRequest) ? Entity.Id : (int?)null);
			await parsedPurchaseValidationRuleWrapper.Reject(purchaseRequestId, requirementId);

			// Unlike validation, a rejection result carries no PurchaseValidationId.
			ValidationResultItem = new ValidationResultItem()
			{
				EntityId = Entity.Id,
				RequiredActionType = RequiredActionType.Log,
				ValidationActionType = ValidationActionType.Reject
			};
			Close.Invoke(this);
		}
		#endregion

		#region Notification Procedure
		public bool CanNotify(ParsedPurchaseValidationRuleWrapper parsedPurchaseValidationRuleWrapper)
		{
			if (parsedPurchaseValidationRuleWrapper == null) return false;
			// The reference level comes from the first wrapper whose ItsaMeMario is true.
			ParsedPurchaseValidationRuleWrapper first = PurchaseValidationRules.First(x => x.ItsaMeMario);
			// The candidate rule compares its own position with that level to decide whether
			// notifying is allowed.
			return parsedPurchaseValidationRuleWrapper.CanNotify(first.ParsedPurchaseValidationRule.Level);

		}

		public async Task Notify(ParsedPurchaseValidationRuleWrapper parsedPurchaseValidationRuleWrapper)
		{
			int? requirementId = ((Entity is Requirement) ? Entity.Id : (int?)null);
			int? purchaseRequestId = ((Entity is PurchaseRequest) ? Entity.Id : (int?)null);
			await parsedPurchaseValidationRuleWrapper.Notify(purchaseRequestId, requirementId);

			ValidationResultItem = new ValidationResultItem()
			{
				EntityId = Entity.Id,
				RequiredActionType = RequiredActionType.Log,
				ValidationActionType = ValidationActionType.Notify
			};
			Close.Invoke(this);
		}
		#endregion
	}
}
