/*
 * Declares one parameterless operation returning nothing; implementers decide its effect.
 */
namespace ERP.Core.Utils.Peripherals
{
    public interface IAdminCOM
    {
        void PedirPeso();
    }
}
