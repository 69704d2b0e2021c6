using ERP.Domain.Components.Ftp;

namespace ERP.Domain.Tests;

/// <summary>
/// Lines of a Unix-style FTP listing read into items.
/// </summary>
public class FtpListingTests
{
    [Fact]
    public void TheListingsTotalLineGivesAnEmptyNameBesideTheItems()
    {
        // The download skips an empty name.
        Assert.Equal(string.Empty, new FtpItemInfo("total 12").Name);

        var file = new FtpItemInfo("-rw-r--r--   1 ftp  ftp  1024 Jan 01 12:00 price list.txt");
        Assert.Equal("price list.txt", file.Name);
        Assert.IsType<FtpFile>(file.CreateItem());
    }
}
