/*
 * Holds one link row that ties a table field, by TableFieldId, to an application functionality and
 * a group name. The ids are plain fields that go through BaseEntity's SetProperty, and the two
 * virtual object properties are set apart from them.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a table field to a part of the program, in a group.
    /// </summary>
    public class TableFieldApplicationFunctionality : BaseEntity
    {
        /// <summary>
        /// This id is nullable, so a row may carry no functionality id, while TableFieldId is a
        /// plain int that is 0 until assigned.
        /// </summary>
        private int? _applicationFunctionalityId;
        private string _group;
        private int _tableFieldId;

        public int? ApplicationFunctionalityId
        {
            get { return _applicationFunctionalityId; }
            set { SetProperty(ref _applicationFunctionalityId, value); }
        }

        public string Group
        {
            get { return _group; }
            set { SetProperty(ref _group, value); }
        }

        public int TableFieldId
        {
            get { return _tableFieldId; }
            set { SetProperty(ref _tableFieldId, value); }
        }

        public virtual ApplicationFunctionality ApplicationFunctionality { get; set; }
        public virtual TableField TableField { get; set; }
    }
}
