/*
 * Four product activation outcomes, valued 0 to 3 in declaration order.
 */
using ERP.Domain.Utilities;

namespace ERP.Domain
{
    public enum ProductActivationStatus
    {
        NewlyActivated,
        AlreadyActive,
        OverwittenActivation,
        ActivationFailed,
    }
}
