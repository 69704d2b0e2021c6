using System;
using System.Collections.Generic;

namespace ERP.Domain.Components.Ftp
{
    public class FtpItemInfo
    {
        public string Name { get; }
        public string Permissions { get; }
        private List<string> _systemItems = new List<string>
        {
            ".", ".."
        };

        /// <summary>
        /// Expects a Unix-style listing line. A limit of 9 keeps the name, with its spaces, in the
        /// last token; a shorter line, such as the listing's leading "total" line, gets an empty
        /// name, which the download skips.
        /// </summary>
        public FtpItemInfo(string tokensString)
        {
            var tokens = tokensString.Split(new char[] { ' ' }, 9, StringSplitOptions.RemoveEmptyEntries);
            Name = tokens.Length > 8 ? tokens[8] : string.Empty;
            Permissions = tokens[0];
        }

        /// <summary>
        /// The "." and ".." entries refer to the current and parent folders.
        /// </summary>
        public bool IsSystemItem()
        {
            return _systemItems.Contains(Name);
        }

        public bool IsDirectory()
        {
            return Permissions[0] == 'd';
        }

        /// <summary>
        /// Directories become FtpDirectory; anything else, links included, becomes FtpFile.
        /// </summary>
        public FtpItem CreateItem()
        {
            if (IsDirectory())
            {
                return new FtpDirectory(this);
            }
            else
            {
                return new FtpFile(this);
            }
        }
    }
}
