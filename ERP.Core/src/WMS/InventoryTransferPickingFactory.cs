/*
 * Builds an InventoryTransferPicking from a unit of work, an inventory note document,
 * dateUntilStock and the creating user.
 */
using ERP.DAL.Repositories;

namespace ERP.Core.WMS
{
    public class InventoryTransferPickingFactory
    {
        public InventoryTransferPicking Create(UnitOfWorkEF UoW, InventoryNoteDocument inventNoteDoc, DateTime dateUntilStock, String createByUser)
        {
            return new InventoryTransferPicking(UoW, inventNoteDoc, dateUntilStock, createByUser);
        }
    }
}
