using System;

namespace Fennetix.Common.MVVM.Messaging
{
    /// <summary>
    /// Buttons of a message box. Both spellings in use name the same values.
    /// </summary>
    public enum MsgBoxMode
    {
        Ok = 0,
        OkCancel = 1,
        YesNo = 2,

        OK = Ok,
        OkOnly = Ok,
        OKCancel = OkCancel,
        YesOrNo = YesNo,
    }

    /// <summary>
    /// Messages, dialogs and the loading indicator, given by each platform.
    /// </summary>
    public interface IMessagingService
    {
        void ShowMsgBox(string message, string title = null, MsgBoxMode mode = MsgBoxMode.OK, Action onOkCallback = null, Action onCancelCallback = null);
        void ShowLoading(string message = null);
        void HideLoading();
        void ShowMsgException(Exception ex, string contextExceptionMessage = null, string title = null);
        void ShowMsg(string message, int duration = 0);
    }

    public static class MessagingServiceExtensions
    {
        /// <summary>
        /// Offers the options one after another, each as a yes/no question: yes runs its action,
        /// no moves on to the next.
        /// </summary>
        public static void ShowDialogList(this IMessagingService messaging, params Tuple<string, Action>[] items)
        {
            Offer(messaging, items, 0);
        }

        private static void Offer(IMessagingService messaging, Tuple<string, Action>[] items, int index)
        {
            if (items == null || index >= items.Length)
            {
                return;
            }
            messaging.ShowMsgBox(items[index].Item1, null, MsgBoxMode.YesNo,
                onOkCallback: items[index].Item2,
                onCancelCallback: () => Offer(messaging, items, index + 1));
        }
    }
}
