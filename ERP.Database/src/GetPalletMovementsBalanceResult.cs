/*
 * Result row that carries a decimal pallet balance for one subject and product. Each counterpart
 * id (customer, supplier, destination, plant, carrier, deposit) is nullable and may be absent.
 */
namespace ERP.Database
{
      public class GetPalletMovementsBalanceResult : ERP.Database.Views.BaseViewItem
      {
          public int SubjectId { get; set; }

          public int? CustomerId { get; set; }

          public int? SupplierId { get; set; }

          public int? DestinationId { get; set; }

          public int? PlantId { get; set; }

          public int? CarrierId { get; set; }

          public int? DepositId { get; set; }

          public int ProductId { get; set; }

          public decimal Balance { get; set; }

      }

}
