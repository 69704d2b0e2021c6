/*
 * Marks a parsed listing entry as a directory, with no behaviour beyond FtpItem.
 */
namespace ERP.Domain.Components.Ftp
{
    public class FtpDirectory : FtpItem
    {
        public FtpDirectory(FtpItemInfo ftpItemToken) : base(ftpItemToken) { }
    }
}
