namespace ERP.Domain.Components
{
    /// <summary>
    /// Whether a capture covers the whole screen or a single window.
    /// </summary>
    public enum CaptureMode
    {
        Screen,
        Window,

        // The names the capture callers use.
        AllScreens = Screen,
        SelectedWindow = Window
    }
}
