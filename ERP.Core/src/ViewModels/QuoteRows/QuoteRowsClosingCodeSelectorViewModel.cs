/*
 * Lets the user pick a closing code for each quote row in a set, and enables closing the window
 * only once every row has one. The constructor gives each row a callback that re-checks
 * CloseCommand, so the close action enables as soon as the last row gets a code. Closing code
 * choices are loaded once, from codes not marked deleted.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.QuoteRows
{
    public class QuoteRowsClosingCodeSelectorViewModel : BaseViewModel
    {
        private DelegateCommand _closeCommand;
        public DelegateCommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new DelegateCommand(
                        param => this.Close(),
                        param => this.CanClose()
                    );
                }
                return _closeCommand;
            }
        }

        private List<QuoteRowCollectionItemViewModel> _quoteRows;
        public List<QuoteRowCollectionItemViewModel> QuoteRows
        {
            get
            {
                // A null list, including one passed to the constructor, reads as a new empty list.
                if (this._quoteRows == null)
                    this._quoteRows = new List<QuoteRowCollectionItemViewModel>();

                return this._quoteRows;
            }

            set
            {
                this._quoteRows = value;
                this.NotifyPropertyChanged(nameof(this.QuoteRows));
            }
        }

        /// <summary>
        /// Maps each closing code id to "Code - Description" text for the combo box. ToDictionary
        /// finishes the query inside the using block, before the model is disposed.
        /// </summary>
        private Dictionary<int, string> _closingCodeComboItems;
        public Dictionary<int, string> ClosingCodeComboItems
        {
            get
            {
                if (_closingCodeComboItems == null)
                {
                    using (ClosingCodeModel closingCodeModel = new ClosingCodeModel())
                        _closingCodeComboItems = closingCodeModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                }

                return _closingCodeComboItems;
            }
        }


        #region CONSTRUCTOR
        public QuoteRowsClosingCodeSelectorViewModel(List<QuoteRowCollectionItemViewModel> quoteRows) : base(true)
        {
            this.QuoteRows = quoteRows;

            // Only the rows present at construction get the callback. A list assigned later
            // through the setter is not wired to CloseCommand.
            foreach (var qr in this.QuoteRows)
                qr.CheckClosingCodeSelection = () => { this.CloseCommand.RaiseCanExecuteChanged(); };
        }
        #endregion

        private bool CanClose()
        {
            // With no rows, All returns true, so an empty selection can close at once.
            return this.QuoteRows.All(x => x.ClosingCodeId != null);
        }

        private void Close()
        {
            Window.Close();
        }

    }
}
