/*
 * A file listing entry; IsHidden is true when its name begins with a dot.
 */
using System;

namespace ERP.Domain.Components.Ftp
{
    public class FtpFile : FtpItem
    {
        public FtpFile(FtpItemInfo ftpItemToken) : base(ftpItemToken) { }

        public bool IsHidden() => this.Info.Name.StartsWith(".");
    }
}
