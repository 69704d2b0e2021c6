/*
 * Wraps a single Box so a view can show it in an outbound request list with a caller-given Id, a
 * confirm flag that starts true, and a refuse flag with a free-text Motive. A bound command passes
 * a string to set IsRefused, and clearing refusal empties Motive. Two search-list view models, one
 * for the box's BOM and one for its destination, are built on first read, so Box and the inherited
 * Window must already be set when a view first reads them.
 */
using DynaConnect.DynapackIO.Serialization.ObjectModels;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.CustomersDestinations;
using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public class BoxesRequestWrapper : Base.BaseViewModel
    {

        #region Commands

        #region Manage Boxes Refuse

        private DelegateCommand _manageBoxesRefuseCommand;
        public DelegateCommand ManageBoxesRefuseCommand
        {
            get
            {
                if (_manageBoxesRefuseCommand == null)
                    _manageBoxesRefuseCommand = new DelegateCommand(param => this.ManageBoxesRefuse(param as string));

                return _manageBoxesRefuseCommand;
            }
        }

        public void ManageBoxesRefuse(string isRefused)
        {
            this.IsRefused = bool.Parse(isRefused);
        }
        #endregion

        #endregion


        #region Instances and Properties

        private BomsDynaSearchListViewModel _bomsSearchListViewModel;
        public BomsDynaSearchListViewModel BomsSearchListViewModel
        {
            get
            {
                if (_bomsSearchListViewModel == null)
                {
                    // Built once from the BomId that Box has at first read and then cached, so
                    // replacing Box later does not rebuild this list; adding new entries from it
                    // is turned off.
                    _bomsSearchListViewModel = new BomsDynaSearchListViewModel(this.Box.BomId, this.Window)
                    {
                        CanAddPermission = false
                    };
                }

                return _bomsSearchListViewModel;
            }
        }

        private CustomersDestinationsDynaSearchListViewModel _customerDestinationsSearchListViewModel;
        public CustomersDestinationsDynaSearchListViewModel CustomerDestinationsSearchListViewModel
        {
            get
            {
                if (_customerDestinationsSearchListViewModel == null)
                {
                    // A box with no destination has a null DestinationId, which GetValueOrDefault
                    // turns into 0 before it is passed to the list.
                    _customerDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(this.Box.DestinationId.GetValueOrDefault(), this.Window)
                    {
                        CanAddPermission = false
                    };
                }

                return _customerDestinationsSearchListViewModel;
            }
        }

        public Box Box { get; set; }

        private string _motive;
        public string Motive
        {
            get { return _motive; }
            set { _motive = value; this.NotifyPropertyChanged("Motive"); }
        }

        private bool _isConfirmed;
        public bool IsConfirmed
        {
            get { return _isConfirmed; }
            set { _isConfirmed = value; this.NotifyPropertyChanged("IsConfirmed"); }
        }

        private bool _isRefused;
        public bool IsRefused
        {
            get { return _isRefused; }
            set
            {
                _isRefused = value;
                // Turning refusal off clears Motive so that a reason typed earlier is not kept;
                // turning it on leaves Motive as it is.
                if (!value)
                {
                    Motive = String.Empty;
                }
                this.NotifyPropertyChanged("IsRefused");
                this.NotifyPropertyChanged("Motive");
            }
        }

        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; this.NotifyPropertyChanged(nameof(Id)); }
        }

        #endregion

        /// <summary>
        /// IsRefused starts false and Motive starts null until a refusal is entered.
        /// </summary>
        public BoxesRequestWrapper(Box box, string id) : base(true)
        {
            Id = id;
            Box = box;
            IsConfirmed = true;
        }
    }
}
