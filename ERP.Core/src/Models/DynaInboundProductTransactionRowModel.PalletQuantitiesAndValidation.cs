/*
 * Spreads a transaction row's main quantity across its non-deleted pallets, recalculates the
 * pallet count (UdcNumber) from a per-pallet quantity, and gathers notes inherited from related
 * records. The per-pallet size comes from the BOM routing quantity when that is enabled, else from
 * QuantityPerPallet, else from dividing the main quantity by UdcNumber. The two Recalc methods
 * derive UdcNumber from the same first two sources, and LoadPalletsQuantities reads UdcNumber, so
 * a recalculated count must be set before it to take effect. Validate installs the row validator
 * on first use, then defers to the base model.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Core.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        public void LoadPalletsQuantities(Action<ProductTransactionRowPallet> onQuantityChanged = null)
        {
            // Returning here also means the Last() call below always has at least one pallet to
            // pick.
            if (!Entity.ProductTransactionRowPallets.Any(x => x.IsDeleted == false))
            {
                return;
            }

            // pquanti is the quantity given to every pallet and qtteFractionnee is the gap the
            // last pallet corrects. Its sign differs by branch: a shortfall in the first two, a
            // leftover in the third. That is why the last-pallet formulas below differ too.
            decimal qtteFractionnee = 0;
            decimal pquanti = 0;
            if (HasQuantityFromBomRouting && ShouldUseQuantityFromBomRouting)
            {
                pquanti = QuantityFromBomRouting;
                // Here qtteFractionnee is how far full pallets overshoot the main quantity. With
                // 100 per pallet, UdcNumber 3 and MainQuantity 250 it is 50, so the last pallet
                // gets 100 - 50 = 50.
                qtteFractionnee = QuantityFromBomRouting * Entity.UdcNumber - Entity.MainQuantity;
            }
            else if (!(QuantityPerPallet.IsNullOrZero()))
            {
                pquanti = QuantityPerPallet.Value;
                qtteFractionnee = QuantityPerPallet.Value * Entity.UdcNumber - Entity.MainQuantity;
            }
            else
            {
                bool isUDCDecimalNumberVisibleFromSettings = AppSettings.GetValue<bool>("DepositInformations.IsUDCDecimalNumberVisible");
                if (isUDCDecimalNumberVisibleFromSettings == true)
                {
                    // Decimal split: MainQuantity 10 over 3 pallets with DecimalsNumber 2 gives
                    // 3.33 each and a remainder of 10 - 9.99 = 0.01, so the last pallet gets 3.34.
                    pquanti = Math.Round(Entity.MainQuantity / Entity.UdcNumber, DecimalsNumber);
                    qtteFractionnee = MainQuantity - (pquanti * Entity.UdcNumber);
                }
                else
                {
                    // Whole split: 10 % 3 is 1, so the other pallets get (10 - 1) / 3 = 3 and the
                    // last gets 3 + 1 = 4.
                    qtteFractionnee = Entity.MainQuantity % Entity.UdcNumber;
                    pquanti = Math.Round((Entity.MainQuantity - qtteFractionnee) / Entity.UdcNumber, 2);
                }
            }

            // Premiers paliers dont la qté dépend de la qté totale du lot
            foreach (ProductTransactionRowPallet ligneParent in Entity.ProductTransactionRowPallets.Where(x => x.IsDeleted == false))
            {
                // Both the row-pallet link and the pallet itself carry the quantity, so they are
                // kept equal.
                ligneParent.Quantity = pquanti;
                ligneParent.Pallet.Quantity = pquanti;

                if (onQuantityChanged != null)
                {
                    // The last pallet is reported here with the shared value and again below once
                    // its own quantity is set.
                    onQuantityChanged(ligneParent);
                }
            }

            // Dernier palier dont la qté dépend de la qté fractionné
            ProductTransactionRowPallet pLast = Entity.ProductTransactionRowPallets
                .Where(x => x.IsDeleted == false)
                .Last();
            if (HasQuantityFromBomRouting && ShouldUseQuantityFromBomRouting)
            {
                // Clamped at zero so a shortfall larger than one full pallet never yields a
                // negative quantity.
                pLast.Quantity = Math.Max(pquanti - qtteFractionnee, decimal.Zero);
                pLast.Pallet.Quantity = Math.Max(pquanti - qtteFractionnee, decimal.Zero);
            }
            else if (!(QuantityPerPallet.IsNullOrZero()))
            {
                pLast.Quantity = Math.Max(QuantityPerPallet.Value - qtteFractionnee, decimal.Zero);
                pLast.Pallet.Quantity = Math.Max(QuantityPerPallet.Value - qtteFractionnee, decimal.Zero);
            }
            else
            {
                pLast.Quantity = pquanti + qtteFractionnee;
                pLast.Pallet.Quantity = pquanti + qtteFractionnee;
            }

            if (onQuantityChanged != null)
            {
                onQuantityChanged(pLast);
            }
        }

        public void BomRoutingRecalcUdcNumber()
        {
            if (HasQuantityFromBomRouting && ShouldUseQuantityFromBomRouting && !((decimal?)Entity.MainQuantity).IsNullOrZero())
            {
                // Rounds up so a partial pallet still counts: 250 over 100 gives 2.5, which
                // becomes 3 pallets.
                int newUdcNumber = (int)Math.Ceiling(Entity.MainQuantity / QuantityFromBomRouting);
                if (Entity.UdcNumber != newUdcNumber)
                {
                    Entity.UdcNumber = newUdcNumber;
                    // Notification is raised only when the count actually changes, so listeners
                    // are not triggered for an unchanged value.
                    NotifyPropertyChanged(nameof(UdcNumber));
                }
            }
        }

        public void QuantityPerPalletRecalcUdcNumber()
        {
            if (!(QuantityPerPallet.IsNullOrZero()))
            {
                int newUdcNumber = (int)Math.Ceiling(Entity.MainQuantity / QuantityPerPallet.Value);
                if (Entity.UdcNumber != newUdcNumber)
                {
                    Entity.UdcNumber = newUdcNumber;
                    NotifyPropertyChanged(nameof(UdcNumber));
                }
            }
        }

        public override bool Validate()
        {
            // The validator is created once and reused on later calls.
            Validator ??= new DynaInboundProductTransactionRowValidator();

            return base.Validate();
        }

        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            var notes = new List<Note>();

            // Each linked source follows the same pattern. The rules whose usage targets that
            // entity give the usage ids, then the non-deleted notes for those ids and that record
            // id are loaded and appended. Notes are not deduplicated across sources, and the list
            // stays empty when no link is set.
            if (!(Entity.DeliveryId.IsNullOrZero()))
            {
                List<int> noteUsageIds = noteUsageLinkingRules
                .Where(x => x.NoteUsage.EntityName == nameof(Delivery))
                .Select(x => x.NoteUsageId).ToList();

                notes = notes
                    .Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && x.IsDeleted == false && x.TableRecordId == Entity.DeliveryId))
                    .ToList();
            }

            // مراجع الخاصة بالمنتوج
            if (!(((int?)Entity.ProductId).IsNullOrZero()))
            {
                List<int> noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(Product))
                    .Select(x => x.NoteUsageId).ToList();

                notes = notes
                    .Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && x.IsDeleted == false && x.TableRecordId == Entity.ProductId))
                    .ToList();
            }

            if (!(Entity.ProductionOrderRowId.IsNullOrZero()))
            {
                List<int> noteUsageIds = noteUsageLinkingRules
                    .Where(x => x.NoteUsage.EntityName == nameof(ProductionOrderRow))
                    .Select(x => x.NoteUsageId).ToList();

                notes = notes
                    .Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && x.IsDeleted == false && x.TableRecordId == Entity.ProductionOrderRowId))
                    .ToList();
            }

            if (!(Entity.LinkedProductTransactionRowId.IsNullOrZero()))
            {
                List<int> noteUsageIds = noteUsageLinkingRules
                    .Where(x => x.NoteUsage.EntityName == nameof(ProductTransactionRow))
                    .Select(x => x.NoteUsageId).ToList();

                notes = notes
                    .Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && x.IsDeleted == false && x.TableRecordId == Entity.LinkedProductTransactionRowId))
                    .ToList();
            }

            return notes;
        }
    }
}
