/*
 * Holds one line of a return, with its document, holder, deposit, product and quantity, set once
 * by the constructor. Only IsChecked raises a change notification, so a bound checkbox stays in
 * step while the other fields are treated as fixed display data.
 */
using System;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ReturnsManager;

public class ReturnItem : BaseViewModel
{
    private bool _isChecked;
    public bool IsChecked
    {
        get => _isChecked;
        // The notification fires on every assignment, even when the value is unchanged.
        set
        {
            _isChecked = value;
            NotifyPropertyChanged(nameof(IsChecked));
        }
    }

    /// <summary>
    /// Unlike IsChecked, these auto-properties raise no change notification when set after
    /// construction.
    /// </summary>
    public int Id { get; set; }
    public int ReturnId { get; set; }
    public string TransactionTypeCode { get; set; }
    public string TransactionTypeDescription { get; set; }
    public string DocumentNumber { get; set; }
    public DateTime DocumentDate { get; set; }
    public string HolderCode { get; set; }
    public string HolderName { get; set; }
    public string DepositCode { get; set; }
    public string DepositDescription { get; set; }
    public string ProductCode { get; set; }
    public string ProductDescription1 { get; set; }
    public string MainMeasureUnitCode { get; set; }
    public decimal MainQuantity { get; set; }

    /// <summary>
    /// Each argument is copied into its matching property with no checks, so null strings are
    /// stored as given.
    /// </summary>
    public ReturnItem(int id, int returnId, string transactionTypeCode, string transactionTypeDescription, string documentNumber, DateTime documentDate, string holderCode, string holderName, string depositCode, string depositDescription, string productCode, string productDescription1, string mainMeasureUnitCode, decimal mainQuantity)
        : base(false)
    {
        Id = id;
        ReturnId = returnId;
        TransactionTypeCode = transactionTypeCode;
        TransactionTypeDescription = transactionTypeDescription;
        DocumentNumber = documentNumber;
        DocumentDate = documentDate;
        HolderCode = holderCode;
        HolderName = holderName;
        DepositCode = depositCode;
        DepositDescription = depositDescription;
        ProductCode = productCode;
        ProductDescription1 = productDescription1;
        MainMeasureUnitCode = mainMeasureUnitCode;
        MainQuantity = mainQuantity;
    }
}
