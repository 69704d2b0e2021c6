/*
 * Stores a per-user sort position for a named table field. It is tied to a
 * TableFieldApplicationFunctionality record by id and navigation property, and each setter routes
 * through the base class's SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A user's order of a table field within a part of the program.
    /// </summary>
    public class UserTableFieldApplicationFunctionality : BaseEntity
    {
        /// <summary>
        /// SortIndex is a plain int; ties or gaps between entries are not checked here.
        /// </summary>
        private int _sortIndex;
        private int _tableFieldApplicationFunctionalityId;
        private string _tableFieldName;
        /// <summary>
        /// Nullable, so an entry may carry no user id at all.
        /// </summary>
        private int? _userId;

        public int SortIndex
        {
            get { return _sortIndex; }
            set { SetProperty(ref _sortIndex, value); }
        }

        public int TableFieldApplicationFunctionalityId
        {
            get { return _tableFieldApplicationFunctionalityId; }
            set { SetProperty(ref _tableFieldApplicationFunctionalityId, value); }
        }

        public string TableFieldName
        {
            get { return _tableFieldName; }
            set { SetProperty(ref _tableFieldName, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public virtual TableFieldApplicationFunctionality TableFieldApplicationFunctionality { get; set; }
    }
}
