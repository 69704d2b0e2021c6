/*
 * Describes one pallet segment on a horizontal strip. The constructor sets the pallet and its
 * start and end positions, and Width and Thickness turn those positions into a size and a left
 * margin. Select passes a click on to whatever callback the owner put in OnSelection.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PalletJoinViewModelItem : BaseViewModel
    {
        //
        // FIELDS
        //

        DelegateCommand _selectCommand;
        bool            _isSelected;

        //
        // PROPERTIES
        //

        public DelegateCommand SelectCommand
        {
            get => _selectCommand ??= new DelegateCommand(x => Select());
        }

        public Pallet Pallet { get; set; }

        public int StartPoint { get; set; }

        public int EndPoint { get; set; }

        public bool IsEndOfRoot { get; set; }

        public bool IsLocationChange { get; set; }

        public Action OnSelection { get; set; }

        /// <summary>
        /// Span length: for StartPoint 40 and EndPoint 100 this gives 60, drawn after the left
        /// margin of 40 that Thickness supplies.
        /// </summary>
        public int Width => Convert.ToInt32(EndPoint - StartPoint);

        public Thickness Thickness => new Thickness(StartPoint, 0, 0, 0);

        /// <summary>
        /// A new PalletModel wrapper is created on every read rather than cached.
        /// </summary>
        public PalletModel Model => new PalletModel(Pallet);

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        //
        // CONSTRUCTORS
        //

        public PalletJoinViewModelItem(Pallet pallet, bool isEndOfRoot, int startPoint, int endPoint, ErpDatabaseContainer dbContext)
             : base(true)
        {
            Pallet      = pallet;
            IsEndOfRoot = isEndOfRoot;
            StartPoint  = startPoint;
            EndPoint    = endPoint;
            DbContext   = dbContext;
        }

        //
        // METHODS
        //

        public void Select()
        {
            // If no callback is assigned, selecting does nothing.
            if (OnSelection is not null)
            {
                this.OnSelection();
            }
        }
    }
}
