/*
 * Stores a commercial's code and description, and links it to a user by id only, with no
 * navigation property to that user.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A commercial (sales contact) with its code, description and user.
    /// </summary>
    public class Commercial : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// Nullable, so a commercial can exist without a user.
        /// </summary>
        private int? _userId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }
    }
}
