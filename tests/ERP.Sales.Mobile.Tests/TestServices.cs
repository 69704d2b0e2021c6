/*
 * Provides the messaging, navigation and printer connection that the tests hand to view models and
 * printers. Each one records what it receives instead of showing it, so a test can assert on
 * messages, pages and printed text. RecordingMessaging also answers confirmation boxes. It lets a
 * test wait for a message from work that runs unawaited.
 */
using ERP.Sales.Mobile.ViewModels;
using Fennetix.Common.Core;
using Fennetix.Common.MVVM.Messaging;
using Fennetix.Common.MVVM.Navigation;

namespace ERP.Sales.Mobile.Tests;

/// <summary>The screen's message boxes, recorded; OK callbacks run when ConfirmAll is set.</summary>
public sealed class RecordingMessaging : IMessagingService
{
    public List<string> Messages { get; } = new();
    /// <summary>
    /// True makes every box act as if OK was pressed; false takes the cancel path.
    /// </summary>
    public bool ConfirmAll { get; set; } = true;

    public void ShowMsgBox(string message, string title = null, MsgBoxMode mode = MsgBoxMode.OK, Action onOkCallback = null, Action onCancelCallback = null)
    {
        Messages.Add(message);
        // The callback runs synchronously, inside the view model's call to ShowMsgBox.
        if (ConfirmAll) onOkCallback?.Invoke(); else onCancelCallback?.Invoke();
    }

    /// <summary>The first message starting with one of the texts, waited for up to ten seconds.</summary>
    public async Task<string> WaitFor(params string[] starts)
    {
        // 100 polls of 100 ms give the ten seconds.
        for (int i = 0; i < 100; i++)
        {
            // Messages is copied with ToArray before scanning because other work may still be
            // adding to it; null messages are skipped before StartsWith.
            var found = Messages.ToArray().FirstOrDefault(m => m != null && starts.Any(m.StartsWith));
            if (found != null) return found;
            await Task.Delay(100);
        }
        // On timeout every recorded message goes into the exception to show what arrived instead.
        throw new TimeoutException(string.Join(" | ", Messages));
    }

    /// <summary>
    /// Records the context message, then ": ", then the exception's ToString.
    /// </summary>
    public void ShowMsgException(Exception ex, string contextExceptionMessage = null, string title = null) => Messages.Add(contextExceptionMessage + ": " + ex);
    public void ShowMsg(string message, int duration = 0) => Messages.Add(message);
    public void ShowLoading(string message = null) { }
    public void HideLoading() { }
}

public sealed class RecordingNavigation : INavigationService<ApplicationPages>
{
    public List<ApplicationPages> Pages { get; } = new();
    public int Backs { get; private set; }
    /// <summary>
    /// Navigate always reports success and only records the page.
    /// </summary>
    public bool Navigate(ApplicationPages page, params string[] data) { Pages.Add(page); return true; }
    public void GoBack() => Backs++;
}

/// <summary>A printer connection that writes everything into memory.</summary>
public sealed class MemoryPrintSocket : IPrintSocket
{
    private readonly MemoryStream _stream = new();
    public string Text => System.Text.Encoding.UTF8.GetString(_stream.ToArray());
    /// <summary>
    /// Strings are encoded as UTF-8 on the way in, and Text decodes the whole buffer the same way,
    /// so written text comes back unchanged.
    /// </summary>
    public void Write(string data) => Write(System.Text.Encoding.UTF8.GetBytes(data));
    public void Write(byte[] data) => _stream.Write(data, 0, data.Length);
    /// <summary>
    /// The async writes complete synchronously.
    /// </summary>
    public Task WriteAsync(string data) { Write(data); return Task.CompletedTask; }
    public Task WriteAsync(byte[] data) { Write(data); return Task.CompletedTask; }
    public Task FlushSocket() => Task.CompletedTask;
    public void Dispose() { }
}
