/*
 * Four pallet preparation states, valued 0 to 3 by declaration order.
 */
namespace ERP.Domain.Helpers
{
    public enum PalletPreparationStatus
    {
        Ready,
        Preparation,
        Suspended,
        Expected,
    }
}
