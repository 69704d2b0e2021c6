/*
 * Checks that flushing a new desktop print socket returns a task that has already completed
 * successfully.
 */
using Fennetix.Common.Desktop;

namespace Fennetix.Common.Desktop.Tests;

public class PrintSocketTests
{
    [Fact]
    public void FlushingTheDesktopPrintSocketCompletes()
    {
        using var socket = new PrintSocketWindowsDesktop();

        Assert.True(socket.FlushSocket().IsCompletedSuccessfully);
    }
}
