/*
 * A view model for editing, as one batch, the paper type catalog rows that share an effective
 * date, an expiration date and a cost rate. The constructor loads the matching non-deleted rows
 * from DbContext into PaperTypeCatalogModels. The user then adds one row per paper type, removes
 * rows and edits the four cost catalog values. Save stamps the shared dates and rate onto every
 * row with a nonzero cost, adds the new entities to the context and commits once. A periodic
 * validation tick refreshes whether the add and save commands can run, and a successful save
 * closes the window and refilters the list that opened it.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.PaperTypeCatalogs
{
    public class PaperTypeCatalogMassiveEditViewModel : Base.BaseViewModel
    {
        private DelegateCommand _addPaperTypeCatalogCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _removePaperTypeCatalogCommand;
        private ObservableCollection<PaperTypeCatalogModel> _paperTypeCatalogModels;
        /// <summary>
        /// The paper type chosen in the combo; AddPaperTypeCatalog builds a new row for it.
        /// </summary>
        private int? _paperTypeId;
        private decimal? _costRate;
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;
        private Dictionary<int, string> _paperTypeComboItems;

        public DelegateCommand AddPaperTypeCatalogCommand
        {
            get
            {
                if (_addPaperTypeCatalogCommand == null)
                {
                    _addPaperTypeCatalogCommand = new DelegateCommand((param) => AddPaperTypeCatalog(),
                        (param) => CanAddPaperTypeCatalog());
                }

                return _addPaperTypeCatalogCommand;
            }
        }
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand((param) => Save(),
                        (param) => CanSave());
                }

                return _saveCommand;
            }

            set
            {
                _saveCommand = value;
            }
        }
        public DelegateCommand RemovePaperTypeCatalogCommand
        {
            get
            {
                if (_removePaperTypeCatalogCommand == null)
                {
                    // There is no CanExecute delegate, so removal is always enabled. The command
                    // parameter must be the row's PaperTypeCatalogModel.
                    _removePaperTypeCatalogCommand = new DelegateCommand((param) => RemovePaperTypeCatalog((PaperTypeCatalogModel)param));
                }

                return _removePaperTypeCatalogCommand;
            }
        }
        public bool CanManageRatio => CustomizedCode.IsObnora();
        public ObservableCollection<PaperTypeCatalogModel> PaperTypeCatalogModels
        {
            get
            {
                if (_paperTypeCatalogModels == null)
                {
                    _paperTypeCatalogModels = new ObservableCollection<PaperTypeCatalogModel>();
                }

                return _paperTypeCatalogModels;
            }
            set
            {
                _paperTypeCatalogModels = value; NotifyPropertyChanged("PaperTypeCatalogModels");
            }
        }
        public int? PaperTypeId
        {
            get { return _paperTypeId; }
            set { _paperTypeId = value; NotifyPropertyChanged("PaperTypeId"); }
        }
        public decimal? CostRate
        {
            get { return _costRate; }
            set { _costRate = value; NotifyPropertyChanged("CostRate"); }
        }
        public DateTime? EffectiveDate
        {
            get { return _effectiveDate; }
            set
            {
                // Comparisons between nullable values are false when either side is null, so a
                // null value or a null ExpirationDate lets the value through. A date later than
                // the current ExpirationDate is dropped without notification, so the bound control
                // keeps showing the old value.
                if (value > ExpirationDate)
                {
                    return;
                }

                _effectiveDate = value; NotifyPropertyChanged("EffectiveDate");
            }
        }
        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                // This mirrors the EffectiveDate guard: an expiration earlier than EffectiveDate
                // is ignored, and nulls pass.
                if (value < EffectiveDate)
                {
                    return;
                }

                _expirationDate = value; NotifyPropertyChanged("ExpirationDate");
            }
        }
        public Dictionary<int, string> PaperTypeComboItems
        {
            get
            {
                if (_paperTypeComboItems == null)
                {
                    // Loaded once, on first access, from non-deleted paper types. It maps Id to
                    // "Code - Description"; the temporary PaperTypeModel is disposed once the
                    // dictionary is built.
                    using (var paperTypeModel = new PaperTypeModel())
                    {
                        _paperTypeComboItems =
                        paperTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Id = x.Id,
                            Description = x.Code + " - " + x.Description,
                        }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _paperTypeComboItems;
            }
        }
        public PaperTypeCatalogMassiveEditViewModel(DateTime effectiveDate, DateTime expirationDate, decimal costRate, PaperTypeCatalogsEditableListViewModel editableListViewModel) : base(true)
        {
            // Order matters: EffectiveDate is set while ExpirationDate is still null, so its guard
            // passes; ExpirationDate is then checked against it.
            EffectiveDate = effectiveDate;
            ExpirationDate = expirationDate;
            CostRate = costRate;
            // Kept so that Save can call Filter on the list after a successful commit.
            SourceList = editableListViewModel;
            getPaperTypeCatalogModels();
        }

        private PaperTypeCatalogsEditableListViewModel SourceList;

        public void getPaperTypeCatalogModels()
        {
            // Matches rows exactly on both dates and the cost rate. Including PaperType loads the
            // navigation that CanAddPaperTypeCatalog compares against.
            foreach (PaperTypeCatalog paperTypeCatalog in DbContext.PaperTypeCatalogs.Include("PaperType").Where(x => x.IsDeleted == false && x.EffectiveDate == EffectiveDate.Value && x.ExpirationDate == ExpirationDate.Value && x.CostRate == CostRate).ToList())
            {
                // Null costs become 0 on tracked entities. Change tracking treats these as edits,
                // so the next SaveChanges writes the zeros.
                paperTypeCatalog.CostCatalogA = paperTypeCatalog.CostCatalogA ?? 0;
                paperTypeCatalog.CostCatalogB = paperTypeCatalog.CostCatalogB ?? 0;
                paperTypeCatalog.CostCatalogC = paperTypeCatalog.CostCatalogC ?? 0;
                paperTypeCatalog.CostCatalogD = paperTypeCatalog.CostCatalogD ?? 0;
                PaperTypeCatalogModels.Add(new PaperTypeCatalogModel(paperTypeCatalog));
            }
        }
        public void RemovePaperTypeCatalog(PaperTypeCatalogModel paperTypeCatalogModel)
        {
            // A detached entity was created by AddPaperTypeCatalog and was never added to the
            // context, so dropping it from the list is enough.
            if (DbContext.Entry(paperTypeCatalogModel.Entity).State == EntityState.Detached)
            {
                PaperTypeCatalogModels.Remove(paperTypeCatalogModel);
            }
            else
            {
                // This marks a loaded row for hard deletion, not the IsDeleted flag. The delete
                // reaches the database only when Save calls SaveChanges.
                DbContext.PaperTypeCatalogs.Remove(paperTypeCatalogModel.Entity);
                PaperTypeCatalogModels.Remove(paperTypeCatalogModel);
            }
        }
        public bool CanAddPaperTypeCatalog()
        {
            if (!PaperTypeId.IsNullOrZero())
            {
                if (EffectiveDate.HasValue)
                {
                    if (ExpirationDate.HasValue)
                    {
                        // This blocks a second row for the same paper type. It depends on every
                        // row's PaperType being loaded or set.
                        return !PaperTypeCatalogModels.Where(x => x.Entity.PaperType.Id == PaperTypeId).Any();
                    }
                }
            }

            return false;
        }
        public void AddPaperTypeCatalog()
        {
            if (!PaperTypeId.IsNullOrZero())
            {
                // FirstOrDefault yields null when no paper type has this Id.
                var paperType = DbContext.PaperTypes.Where(x => x.Id == PaperTypeId.Value).FirstOrDefault();
                PaperTypeCatalog paperTypeCatalog = new PaperTypeCatalog()
                {
                    PaperType = paperType,
                    CostCatalogA = 0,
                    CostCatalogB = 0,
                    CostCatalogC = 0,
                    CostCatalogD = 0,
                };

                // The entity stays detached here. Save adds it to the context only if one of its
                // costs is nonzero.
                var paperTypeCatalogModel = new PaperTypeCatalogModel(paperTypeCatalog);
                PaperTypeCatalogModels.Add(paperTypeCatalogModel);
            }
        }
        public bool CanSave()
        {
            if (EffectiveDate.HasValue)
            {
                if (ExpirationDate.HasValue)
                {
                    if (PaperTypeCatalogModels.Count() > 0)
                    {
                        // Saving needs at least one row with a nonzero cost in any of the four
                        // catalogs.
                        return PaperTypeCatalogModels.Where(x => !x.Entity.CostCatalogA.IsNullOrZero() || !x.Entity.CostCatalogB.IsNullOrZero() || !x.Entity.CostCatalogC.IsNullOrZero() || !x.Entity.CostCatalogD.IsNullOrZero()).Any();
                    }
                }
            }

            return false;
        }
        public async void Save()
        {
            // When any row has all four costs null or zero, the user is asked before going on.
            // Negative aborts the save with nothing changed. Affirmative continues, but the loop
            // below skips those rows, so new all-zero rows are never added.
            if (PaperTypeCatalogModels.Where(x => x.Entity.CostCatalogA.IsNullOrZero() && x.Entity.CostCatalogB.IsNullOrZero() && x.Entity.CostCatalogC.IsNullOrZero() && x.Entity.CostCatalogD.IsNullOrZero()).Any())
            {
                var metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Resources.Default_Actions_No_Button_Text
                };
                var result =
                                    await
                                        DialogManager.ShowMessageAsync(Window,
                                            App.Resources.GetByKey("Dialog.PaperTypeCatalogMassiveAdd.EmptyPrices.Label"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                if (result == MessageDialogResult.Negative)
                {
                    return;
                }
            }

            foreach (var paperTypeCatalogModel in PaperTypeCatalogModels.Where(x => !x.Entity.CostCatalogA.IsNullOrZero() || !x.Entity.CostCatalogB.IsNullOrZero() || !x.Entity.CostCatalogC.IsNullOrZero() || !x.Entity.CostCatalogD.IsNullOrZero()))
            {
                paperTypeCatalogModel.Entity.EffectiveDate = EffectiveDate.Value;
                paperTypeCatalogModel.Entity.ExpirationDate = ExpirationDate.Value;
                // The shared dates and rate overwrite each saved row's values. For loaded rows
                // this is a tracked edit; new rows carry them when they are added.
                paperTypeCatalogModel.Entity.CostRate = CostRate.Value;

                // Only new rows are detached and need Add. Loaded rows are already tracked, and
                // their edits are picked up by change detection.
                if (DbContext.Entry(paperTypeCatalogModel.Entity).State == EntityState.Detached)
                {
                    DbContext.PaperTypeCatalogs.Add(paperTypeCatalogModel.Entity);
                }
            }

            // SaveChanges returns the number of affected entries. For example, if nothing was
            // modified and no row was added or removed, it returns 0, the error notification is
            // shown and the window stays open.
            int result2 = DbContext.SaveChanges();
            if (result2 > 0)
            {
                NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.Save.Label"), Notification.Wpf.NotificationType.Success, "");
                // The window closes first, then the source list reruns its filter so the saved
                // rows appear.
                Window.Close(); SourceList.Filter();
            }
            else
            {
                NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text"), Notification.Wpf.NotificationType.Error, "");
            }
        }
        /// <summary>
        /// On each tick, the add and save commands re-evaluate their CanExecute, because cost edits
        /// and list changes don't raise command updates themselves.
        /// </summary>
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            AddPaperTypeCatalogCommand.RaiseCanExecuteChanged();
            SaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
    }
}
