/*
 * Contract for a view model exposing a send action gated by IsSendEnabled through SendCommand.
 */
namespace ERP.Core.Interfaces.ViewModels
{
    public interface ISendableViewModel
    {
        bool IsSendEnabled { get; set; }
        DelegateCommand SendCommand { get; }
        bool CanSend();
        void Send();
    }
}
