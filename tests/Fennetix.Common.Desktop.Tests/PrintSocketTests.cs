using Fennetix.Common.Desktop;

namespace Fennetix.Common.Desktop.Tests;

public class PrintSocketTests
{
    [Fact]
    public async Task FlushingTheDesktopPrintSocketCompletes()
    {
        using var socket = new PrintSocketWindowsDesktop();

        await socket.FlushSocket();
    }
}
