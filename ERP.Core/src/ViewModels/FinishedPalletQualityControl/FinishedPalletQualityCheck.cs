/*
 * Bundles a pallet with its optional production-order row, customer, order, product and
 * transaction so a quality-control view can show them together, and derives the pallet's status
 * from settings.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.FinishedPalletQualityControl;

public class FinishedPalletQualityCheck: BaseViewModel
{
    public Pallet Pallet { get; set; } = null!;
    public ProductionOrderRow? ProductionOrderRow { get; set; }
    public Customer? Customer { get; set; }
    public Order? Order { get; set; }
    public Product? Product { get; set; }
    public ProductTransaction? ProductTransaction { get; set; }
    
    /// <summary>
    /// Each check reads its id from the app settings on every access; a CQControlId that matches
    /// neither id leaves both properties false.
    /// </summary>
    public bool IsSuitable => Pallet.CQControlId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Suitable");
    public bool IsUnsuitable => Pallet.CQControlId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Unsuitable");

    public FinishedPalletQualityCheck(Pallet pallet, ProductionOrderRow? productionOrderRow, Customer? customer, Order? order, Product? product, ProductTransaction? productTransaction)
        : base(false)
    {
        ProductionOrderRow = productionOrderRow;
        Customer = customer;
        Order = order;
        Product = product;
        Pallet = pallet;
        ProductTransaction = productTransaction;
    }
}
