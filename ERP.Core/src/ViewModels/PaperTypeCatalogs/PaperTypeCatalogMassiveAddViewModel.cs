using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PaperTypeCatalogs
{
    /// <summary>
    /// ViewModel associé à la vue <see cref="PaperTypeCatalogMassiveAddView"/> et au formulaire d'ajout de papiers aux catalogues.
    /// </summary>
    public class PaperTypeCatalogMassiveAddViewModel : BaseViewModel
    {
        #region Properties and member variables

        /// <summary>
        /// Evènement exécuté après la sauvegarde des papiers saisis.
        /// </summary>
        public Action AfterSaveCallback { get; set; }

        /// <summary>
        /// Liste éditable à l'origine de l'ouverture du formulaire.
        /// </summary>
        private PaperTypeCatalogsEditableListViewModel SourceList;

        /// <summary>
        /// La liste des papiers à ajouter aux catalogues
        /// </summary>
        private ObservableCollection<PaperTypeCatalogModel> _paperTypeCatalogModels;

        /// <summary>
        /// L'id du papier à ajouter à la liste
        /// </summary>
        private int? _paperTypeId;

        /// <summary>
        /// Le taux de conversion à appliquer aux prix saisis ou recherchés.
        /// </summary>
        private decimal? _costRate;

        /// <summary>
        /// La date d'effet à appliquer aux prix saisis ou recherchés.
        /// </summary>
        private DateTime? _effectiveDate;

        /// <summary>
        /// La date d'expiration à appliquer aux prix saisis ou recherchés.
        /// </summary>
        private DateTime? _expirationDate;

        /// <summary>
        /// La liste des papiers qu'il est possible d'ajouter à la liste des papiers à ajouter aux catalogues
        /// </summary>
        private Dictionary<int, string> _paperTypeComboItems;
        #endregion

        #region Commands

        /// <summary>
        /// Commande d'ajout de papier à la liste des papiers à ajouter aux catalogues
        /// </summary>
        private DelegateCommand _addPaperTypeCatalogCommand;

        /// <summary>
        /// Commande d'ajout des papiers actifs dans la derniéres année à la liste des papiers à ajouter aux catalogues
        /// </summary>
        private DelegateCommand _addPaperTypeCatalogsActiveInLastYearCommand;

        /// <summary>
        /// Commande de retrait de papier de la liste des papiers à ajouter aux catalogues
        /// </summary>
        private DelegateCommand _removePaperTypeCatalogCommand;

        /// <summary>
        /// Commande de sauvegarde de la liste des papiers dans les catalogues
        /// </summary>
        private DelegateCommand _saveCommand;
        #endregion

        #region Constructors
        /// <summary>
        /// Initialise une nouvelle instance de <see cref="PaperTypeCatalogMassiveAddViewModel"/>
        /// </summary>
        public PaperTypeCatalogMassiveAddViewModel(PaperTypeCatalogsEditableListViewModel editableListViewModel, Action afterSaveCallback = null) : base(true)
        {
            // The owning list is refreshed only after a save that writes at least one row, so it
            // may be null when the caller needs no refresh.
            this.SourceList = editableListViewModel;
            this.AfterSaveCallback = afterSaveCallback;
        }
        #endregion

        #region Public methods

        #region Getter / Setter

        #region Public

        /// <summary>
        /// Obtient ou Définit la liste des papiers à ajouter aux catalogues
        /// </summary>
        public ObservableCollection<PaperTypeCatalogModel> PaperTypeCatalogModels
        {
            get
            {
                if (this._paperTypeCatalogModels == null)
                {
                    this._paperTypeCatalogModels = new ObservableCollection<PaperTypeCatalogModel>();
                }

                return this._paperTypeCatalogModels;
            }

            set
            {
                this._paperTypeCatalogModels = value;
                this.NotifyPropertyChanged(nameof(PaperTypeCatalogModels));
            }
        }

        /// <summary>
        /// Si on peut permet de modifier les prix pour gérer le ratio (référence: Metrologie)
        /// </summary>
        public bool CanManageRatio
        {
            get
            {
                return CustomizedCode.IsObnora();
            }
        }

        /// <summary>
        /// Obtient ou Définit l'id du papier à ajouter la liste
        /// </summary>
        [Required(ErrorMessage = "Default_Validation_Required")]
        public int? PaperTypeId
        {
            get
            {
                return this._paperTypeId;
            }

            set
            {
                this._paperTypeId = value;
                this.NotifyPropertyChanged(nameof(PaperTypeId));
            }
        }

        /// <summary>
        /// Obtient ou Définit le taux de conversion à appliquer aux prix saisis ou recherchés.
        /// </summary>
        public decimal? CostRate
        {
            get
            {
                // A missing rate falls back to 1 on first read, so prices stay unchanged unless
                // the user enters another rate.
                if (!this._costRate.HasValue)
                {
                    int defaultCostRate = 1;
                    this._costRate = defaultCostRate;
                }

                return this._costRate;
            }

            set
            {
                this._costRate = value;
                this.NotifyPropertyChanged(nameof(CostRate));
            }
        }

        /// <summary>
        /// Obtient ou définit la date d'effet
        /// </summary>
        [Required(ErrorMessage = "Default_Validation_Required")]
        public DateTime? EffectiveDate
        {
            get
            {
                if (!this._effectiveDate.HasValue)
                {
                    // Defaults to the day after the latest expiration in the whole catalogue
                    // table, so the new prices begin where the current ones end. Example: if the
                    // latest expiration is 31 March, the new effective date is 1 April.
                    this._effectiveDate = GetLastCatalogsExpirationDate();
                }

                return this._effectiveDate;
            }

            set
            {
                // A date after the current expiration is dropped silently and no change is raised,
                // so the control can keep showing the rejected value. To move both dates later,
                // set the expiration first.
                if (value > ExpirationDate)
                {
                    return;
                }

                this._effectiveDate = value;
                this.NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        /// <summary>
        /// Obtient ou définit la date d'expiration
        /// </summary>
        [Required(ErrorMessage = "Default_Validation_Required")]
        public DateTime? ExpirationDate
        {
            get
            {
                if (!this._expirationDate.HasValue)
                {
                    // Gets the same default as the effective date, so both dates start equal and
                    // the setters' order rules are met from the start.
                    this._expirationDate = GetLastCatalogsExpirationDate();
                }

                return this._expirationDate;
            }

            set
            {
                // A date before the effective date is dropped silently, so the two dates always
                // keep effective <= expiration.
                if (value < EffectiveDate)
                {
                    return;
                }

                this._expirationDate = value;
                this.NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        /// <summary>
        /// Obtient la liste des papiers qui peuvent être ajoutés à la liste
        /// </summary>
        public Dictionary<int, string> PaperTypeComboItems
        {
            get
            {
                if (this._paperTypeComboItems == null)
                {
                    // The list of grades is read once and cached for the life of this view model,
                    // so grades created while the form is open will not appear in it.
                    using (PaperTypeModel paperTypeModel = new PaperTypeModel())
                    {
                        this._paperTypeComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._paperTypeComboItems;
            }
        }
        #endregion
        #endregion

        #region Commands
        #region AddPaperTypeCatalog
        /// <summary>
        /// Obtient la commande "Ajouter un papier à la liste"
        /// </summary>
        public DelegateCommand AddPaperTypeCatalogCommand
        {
            get
            {
                if (this._addPaperTypeCatalogCommand == null)
                {
                    this._addPaperTypeCatalogCommand = new DelegateCommand(
                        param => this.AddPaperTypeCatalog(), param => this.CanAddPaperTypeCatalog());
                }

                return this._addPaperTypeCatalogCommand;
            }
        }

        /// <summary>
        /// Vérifie s'il est possible de d'ajouter un papier à la liste des papiers à ajouter aux catalogues
        /// </summary>
        public bool CanAddPaperTypeCatalog()
        {
            // One row per grade: the same paper cannot be added twice, and the other buttons also
            // check this before adding.
            return !PaperTypeId.IsNullOrZero() && EffectiveDate.HasValue && ExpirationDate.HasValue && !this.PaperTypeCatalogModels.Where(x => x.Entity.PaperType.Id == PaperTypeId).Any();
        }

        /// <summary>
        /// Ajoute un papier à la liste des papiers à ajouter aux catalogues
        /// </summary>
        public void AddPaperTypeCatalog()
        {
            if (!PaperTypeId.IsNullOrZero())
            {
                // This loads the paper through this view model's DbContext, so the catalogue
                // entity added at save time refers to an entity that context already tracks.
                var paperType = DbContext.PaperTypes.Where(x => x.Id == PaperTypeId.Value).FirstOrDefault();

                PaperTypeCatalog paperTypeCatalog = new PaperTypeCatalog()
                {
                    PaperType = paperType,
                    CostCatalogA = 0,
                    CostCatalogB = 0,
                    CostCatalogC = 0,
                    CostCatalogD = 0
                };

                PaperTypeCatalogModel paperTypeCatalogModel = new PaperTypeCatalogModel(paperTypeCatalog);

                this.PaperTypeCatalogModels.Add(paperTypeCatalogModel);
            }
        }
        #endregion

        #region AddPaperTypeCatalogsActiveInLastYear
        /// <summary>
        /// Obtient la commande "Ajouter les papiers Actifs en catalogue dans les dernières Year à la liste"
        /// </summary>
        public DelegateCommand AddPaperTypeCatalogsActiveInLastYearCommand
        {
            get
            {
                if (this._addPaperTypeCatalogsActiveInLastYearCommand == null)
                {
                    this._addPaperTypeCatalogsActiveInLastYearCommand = new DelegateCommand(
                        param => this.AddPaperTypeCatalogsActiveInLastYear(), param => this.CanAddPaperTypeCatalogsActiveInLastYear());
                }

                return this._addPaperTypeCatalogsActiveInLastYearCommand;
            }
        }

        /// <summary>
        /// Vérifie s'il est possible de d'ajouter les papier Actifs en catalogue dans les dernières Year à la liste des papiers à ajouter aux catalogues
        /// </summary>
        public bool CanAddPaperTypeCatalogsActiveInLastYear()
        {
            return true;
        }

        /// <summary>
        /// Ajoute les papier Actifs en catalogue dans les dernières Year à la liste des papiers à ajouter aux catalogues
        /// </summary>
        public void AddPaperTypeCatalogsActiveInLastYear()
        {
            DateTime todayDate = DateTime.Today;
            DateTime OneYearAgoDate = todayDate.AddYears(-1);

            // Picks grades whose catalogue was in effect at some point within the last 12 months,
            // including catalogues still valid today. Example: on 15 June, the window
            // runs from 15 June of last year to today.
            List<PaperType> paperTypeList = DbContext.PaperTypeCatalogs.Where(x => x.IsDeleted == false && (x.ExpirationDate >= OneYearAgoDate) && (x.EffectiveDate <= todayDate)).Select(x => x.PaperType).Distinct().ToList();

            foreach (PaperType paperType in paperTypeList)
            {
                // Skips grades already in the list, so running the command more than once or after
                // manual adds creates no duplicates.
                if (!this.PaperTypeCatalogModels.Where(x => x.Entity.PaperType.Id == paperType.Id).Any())
                {
                    PaperTypeCatalog paperTypeCatalog = new PaperTypeCatalog()
                    {
                        PaperType = paperType,
                        CostCatalogA = 0,
                        CostCatalogB = 0,
                        CostCatalogC = 0,
                        CostCatalogD = 0
                    };

                    PaperTypeCatalogModel paperTypeCatalogModel = new PaperTypeCatalogModel(paperTypeCatalog);

                    this.PaperTypeCatalogModels.Add(paperTypeCatalogModel);
                }
            }
        }


        /// <summary>
        /// get the datetime of the last catalog expiration date
        /// </summary>
        public DateTime GetLastCatalogsExpirationDate()
        {
            // Reads the whole table, including deleted rows, ordered by expiration date; the
            // result only sets default dates.
            PaperTypeCatalog lastPriceCatalog = DbContext.PaperTypeCatalogs.OrderByDescending(x => x.ExpirationDate).FirstOrDefault();

            if (lastPriceCatalog != null)
            {
                return lastPriceCatalog.ExpirationDate.AddDays(+1);
            }
            else
            {
                // An empty table gives tomorrow as the default.
                return DateTime.Today.AddDays(+1);
            }
        }
        #endregion


        #region RemovePaperTypeCatalog
        /// <summary>
        /// Obtient la commande "retirer un papier de la liste "
        /// </summary>
        public DelegateCommand RemovePaperTypeCatalogCommand
        {
            get
            {
                if (this._removePaperTypeCatalogCommand == null)
                {
                    this._removePaperTypeCatalogCommand = new DelegateCommand(
                        param => this.RemovePaperTypeCatalog((PaperTypeCatalogModel)param));
                }

                return this._removePaperTypeCatalogCommand;
            }
        }

        /// <summary>
        /// Retirer un papier de la liste des papiers à ajouter aux catalogues
        /// </summary>
        /// <param name="paperTypeCatalogModel">le model du papier</param>
        public void RemovePaperTypeCatalog(PaperTypeCatalogModel paperTypeCatalogModel)
        {
            this.PaperTypeCatalogModels.Remove(paperTypeCatalogModel);
        }
        #endregion

        #region Save
        /// <summary>
        /// Obtient la commande "Sauvegarder"
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (this._saveCommand == null)
                {
                    this._saveCommand = new DelegateCommand(
                        param => this.Save(), param => this.CanSave());
                }

                return this._saveCommand;
            }
        }


        /// <summary>
        /// Vérifie s'il est possible de sauvegarder les papiers aux catalogues
        /// </summary>
        public bool CanSave()
        {
			// Saving needs both dates and at least one row with a non-zero price. Rows whose
			// prices are all zero are handled in Save.
			if (EffectiveDate.HasValue && ExpirationDate.HasValue && PaperTypeCatalogModels.Count != 0)
			{
				return PaperTypeCatalogModels.Where(x => !x.Entity.CostCatalogA.IsNullOrZero() || !x.Entity.CostCatalogB.IsNullOrZero() || !x.Entity.CostCatalogC.IsNullOrZero() || !x.Entity.CostCatalogD.IsNullOrZero()).Any();
			}
			else
			{
				return false;
			}
        }


        /// <summary>
        /// Sauvegarde les papiers aux catalogues
        /// </summary>
        public async void Save()
        {
            // Asking about rows with all prices at zero is only a warning: "Yes" keeps going, and
            // those rows are then left out by the filter below.
            if (PaperTypeCatalogModels.Where(x => x.Entity.CostCatalogA.IsNullOrZero() && x.Entity.CostCatalogB.IsNullOrZero() && x.Entity.CostCatalogC.IsNullOrZero() && x.Entity.CostCatalogD.IsNullOrZero()).Any())
            {
                MetroDialogSettings dialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Resources.Default_Actions_No_Button_Text
                };

                var result = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Dialog.PaperTypeCatalogMassiveAdd.EmptyPrices.Label"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                if (result == MessageDialogResult.Negative)
                {
                    return;
                }
            }

            // The dates and the rate chosen in the form are copied onto every entity just before
            // adding, so rows added before the dates changed still get the final values.
            foreach (PaperTypeCatalogModel paperTypeCatalogModel in PaperTypeCatalogModels.Where(x => !x.Entity.CostCatalogA.IsNullOrZero() || !x.Entity.CostCatalogB.IsNullOrZero() || !x.Entity.CostCatalogC.IsNullOrZero() || !x.Entity.CostCatalogD.IsNullOrZero()))
            {
                paperTypeCatalogModel.Entity.EffectiveDate = EffectiveDate.Value;
                paperTypeCatalogModel.Entity.ExpirationDate = ExpirationDate.Value;
                // The getter already never returns null, so 1 is only a second safety net.
                paperTypeCatalogModel.Entity.CostRate = CostRate ?? 1m;
                DbContext.PaperTypeCatalogs.Add(paperTypeCatalogModel.Entity);
            }

            // The number returned counts every entity written, so zero means nothing was stored,
            // for example when every row was zero-priced.
            int nbSave = DbContext.SaveChanges();

            if (nbSave >= 1)
            {
                if (AfterSaveCallback != null)
                {
                    AfterSaveCallback();
                }

                NotificationAlertManager.Send(
                    "",
                    App.Resources.GetByKey("Default.Messages.Save.Label"),
                    NotificationType.Success);

                // The window is closed before the source list is refreshed, so the refresh happens
                // after the form has gone.
                Window.Close();

                if (SourceList != null)
                {
                    SourceList.Filter();
                }
            }
            else
            {
                NotificationAlertManager.Send(
                    "",
                    App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text"),
                    NotificationType.Error);
            }
        }

        #endregion

        #region CommandValidation
        /// <summary>
        /// Appeler dans le tick de la classe de validation pour évaluer périodiquement les commandes de cette ViewModel
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            this.AddPaperTypeCatalogCommand.RaiseCanExecuteChanged();
            this.AddPaperTypeCatalogsActiveInLastYearCommand.RaiseCanExecuteChanged();
            this.SaveCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
        #endregion
        #endregion

        #endregion
    }
}
