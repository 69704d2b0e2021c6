/*
 * Wraps one BomItem for data binding and turns it into a series of estimates. Init loads the
 * matching Bom and builds an EstimateHub from it. Generate uses that hub, so Init must finish
 * first. Generate then asks the hub for one estimate per lot quantity, appends each estimate it
 * gets to Estimates, and updates Progress as it goes. The properties raise PropertyChanged so a
 * WPF view can show selection, preparation state, progress and results.
 */
using ERP.Core.ViewModels.SalesCatalogRowsView;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Estimates;
using ERP.Domain.Estimates.Classes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.SalesCatalogRowsView
{
    public class BomItemWrapper : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _isSelected;
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; NotifyPropertyChanged(); }
        }

        private bool _isPreparing;
        public bool IsPreparing
        {
            get { return _isPreparing; }
            set { _isPreparing = value; NotifyPropertyChanged(); }
        }

        private decimal _progress;
        public decimal Progress
        {
            get { return _progress; }
            set { _progress = value; NotifyPropertyChanged(); }
        }

        private ErpDatabaseContainer _dbContext;
        public ErpDatabaseContainer DbContext
        {
            // The context is created on first read with the currently selected connection string
            // and reused after that; assigning a context beforehand replaces it.
            get { return _dbContext = _dbContext ?? new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString); }
            set { _dbContext = value; }
        }

        public BomItem BomItem { get; set; }

        public EstimateHub EstimateHub { get; set; }

        private ObservableCollection<EstimateResultItem> _estimates;
        public ObservableCollection<EstimateResultItem> Estimates
        {
            // Created on first read and never cleared here, so calling Generate again appends to
            // the estimates already present.
            get { return _estimates = _estimates ?? new ObservableCollection<EstimateResultItem>(); }
        }

        public BomItemWrapper(BomItem bomItem)
        {
            BomItem = bomItem;
        }

        /// <summary>
        /// Loads the Bom whose Id equals BomItem.Id, adding every include from DefaultIncludes when
        /// that list is not null. FirstAsync throws if no row matches, and then EstimateHub is left
        /// unset.
        /// </summary>
        public async Task Init()
        {
            // Pobierz model do stworzenia wyceny
            Bom bom = EstimateHelper.DefaultIncludes == null
                ? await DbContext.Boms.Where(x => x.Id == BomItem.Id).FirstAsync()
                : await EstimateHelper.DefaultIncludes.Aggregate(DbContext.Boms.AsQueryable(), (current, include) => current.Include(include)).Where(x => x.Id == BomItem.Id).FirstAsync();

            // Ustaw nowy EstimateHub
            EstimateHub = new EstimateHub(bom);

            // Zainicjalizuj EstimateHub
            await EstimateHub.Initialize(null, null, null);
        }

        /// <summary>
        /// A null estimate is skipped but still counts toward progress. With 4 lots, after the
        /// third lot (index 2) Progress is (2 + 1) * 100 / 4 = 75. It is reset to 0 at the end.
        /// With an empty list the loop never runs, so nothing is divided by zero.
        /// </summary>
        public async Task Generate(List<EstimateLotWrapper> lots)
        {
            // Rozpocznij wyliczanie serii z ustaloną ilością na sztukę
            Dispatcher.CurrentDispatcher.Invoke(() => { Progress = (decimal)0; });
            foreach (var lot in lots)
            {
                var estimate = await EstimateHub.AddLotAsync(lot.Quantity);
                if (estimate != null)
                {
                    // Dodaj wycenę do wyniku
                    Estimates.Add(estimate);

                    // Informuj o zmianie Estimates
                    Dispatcher.CurrentDispatcher.Invoke(() => { NotifyPropertyChanged(nameof(Estimates)); });
                }
                // Ustaw postęp
                Dispatcher.CurrentDispatcher.Invoke(() => { Progress = (((decimal)(lots.IndexOf(lot))) + 1) * 100 / ((decimal)(lots.Count)); });
            }

            // Zakończ wyliczenia
            Dispatcher.CurrentDispatcher.Invoke(() => { Progress = (decimal)0; NotifyPropertyChanged(nameof(Estimates)); });
        }
    }
}
