/*
 * Common base holding the parsed listing info that file and directory entries share.
 */
namespace ERP.Domain.Components.Ftp
{
    public abstract class FtpItem
    {
        public FtpItemInfo Info { get; }

        public FtpItem(FtpItemInfo info)
        {
            Info = info;
        }
    }
}
