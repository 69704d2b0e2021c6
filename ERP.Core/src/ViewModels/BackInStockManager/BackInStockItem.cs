/*
 * Holds one outbound product transaction together with the inbound transaction type and deposit
 * chosen for it. The constructor copies the outbound document fields, and the two inbound ids are
 * set later through their properties. The two combo-item dictionaries supply the choices for those
 * ids, read from the database on first access. Validate runs a FluentValidation validator over the
 * item and reports only whether it passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using FluentValidation;

namespace ERP.Core.ViewModels.BackInStockManager
{
    public class BackInStockItem : BaseViewModel
    {
        #region Outbound

        /// <summary>
        /// Outbound values are plain auto-properties, filled here only by the constructor, and they
        /// raise no change notification.
        /// </summary>
        public int OutboundProductTransactionId { get; set; }
        public string OutboundDocumentNumber { get; set; }
        public DateTime OutboundDocumentDate { get; set; }
        public string OutboundHolderCode { get; set; }
        public string OutboundHolderName { get; set; }
        public string OutboundInvoiceNumber { get; set; }
        public DateTime? OutboundInvoiceDate { get; set; }

        #endregion

        #region Inbound

        private int _transactionTypeId;

        public int TransactionTypeId
        {
            get => _transactionTypeId;
            set
            {
                _transactionTypeId = value;
                NotifyPropertyChanged("TransactionTypeId");
            }
        }

        private int _depositId;

        public int DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        private Dictionary<int, string> _transactionTypesComboItems;

        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                // The dictionary is loaded once per instance on first read and cached, so later
                // reads never query again. Keys are entity ids, and each value joins Code and
                // Description: Code A1 with Description Return gives "A1 - Return". ToDictionary
                // throws if two rows share an Id.
                if (_transactionTypesComboItems == null)
                {
                    using (var productTransactionModel = new TransactionTypeModel())
                    {
                        var inbound = DynaTransactionTypeModel.InboundTreatmentId;
                        _transactionTypesComboItems = productTransactionModel
                            .GetEntities(x => !x.IsDeleted && x.TreatmentId == inbound)
                            .Select(x => new
                                { Key = x.Id, Value = "" + x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _transactionTypesComboItems;
            }
        }

        private Dictionary<int, string> _depositsComboItems;

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                // This uses the same caching as the transaction types, limited to deposits that
                // are not deleted and have IsUdcHandled set.
                if (_depositsComboItems == null)
                {
                    using (var productTransactionModel = new DepositModel())
                    {
                        _depositsComboItems = productTransactionModel.GetEntities(x => !x.IsDeleted && x.IsUdcHandled)
                            .ToDictionary(x => x.Id,
                                x => "" + x.Code + " - " + x.Description);
                    }
                }

                return _depositsComboItems;
            }
        }

        public AbstractValidator<BackInStockItem> Validator { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Only the outbound fields are set here, so TransactionTypeId and DepositId keep their
        /// default 0. BackInStockItemValidator rejects 0, so a new item fails Validate until both
        /// are chosen.
        /// </summary>
        public BackInStockItem(
            int outboundProductTransactionId,
            string outboundDocumentNumber,
            DateTime outboundDocumentDate,
            string outboundHolderCode,
            string outboundHolderName,
            string outboundInvoiceNumber,
            DateTime? outboundInvoiceDate) : base(false)
        {
            OutboundProductTransactionId = outboundProductTransactionId;
            OutboundDocumentNumber = outboundDocumentNumber;
            OutboundDocumentDate = outboundDocumentDate;
            OutboundHolderCode = outboundHolderCode;
            OutboundHolderName = outboundHolderName;
            OutboundInvoiceNumber = outboundInvoiceNumber;
            OutboundInvoiceDate = outboundInvoiceDate;
        }

        #endregion

        #region Methods

        public bool Validate()
        {
            // A validator assigned beforehand is kept; otherwise the default one is created here
            // and reused on later calls. Only IsValid is returned, so the error messages are
            // dropped.
            if (Validator == null)
            {
                Validator = new BackInStockItemValidator();
            }

            var validationResult = Validator.Validate(this);

            return validationResult.IsValid;
        }

        #endregion
    }
}
