/*
 * Data carrier that pairs a pallet product and quantity with a pallet service tuple, an optional
 * balance and the PalletMovement entities behind it. Only ProductId and Quantity go through
 * SetProperty; the other members are plain auto-properties. It overrides none of BaseEntity's
 * identity or timestamp members.
 */
using System.Collections.Generic;
using ERP.Database.DynaSearchs;

namespace ERP.Database
{
      public class PalletMovementDTO : BaseEntity
      {
          #region Attributes

          private int _productId;
          private decimal _quantity;

          #endregion Attributes

          #region Properties

          public ProductDynaSearchItem ProductDynaSearchItem { get; set; }

          public (int systemService, string palletServiceDescription) PalletService { get; set; }
          /// <summary>
          /// Read-only view of the tuple's second element. While PalletService is left at its
          /// default, this returns null.
          /// </summary>
          public string PalletServiceDescription => PalletService.palletServiceDescription;
          
          public decimal? Balance { get; set; }
          
          public List<PalletMovement> PalletMovementEntities { get; set; }
          
          public int ProductId
          {
              get { return _productId; }
              set
              {
                  SetProperty(ref _productId, value);
              }
          }

          public decimal Quantity
          {
              get { return _quantity; }
              set
              {
                  SetProperty(ref _quantity, value);
              }
          }
          #endregion Properties
      }
}
