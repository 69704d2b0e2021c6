/*
 * Describes one incident reason by internal code, external code and description, each stored
 * through SetProperty from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A reason for an incident, with its code and description.
    /// </summary>
    public class IncidentReason : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// ExternalCode is kept apart from Code. Nothing here requires either one to be set or
        /// unique, and both start as null.
        /// </summary>
        private string _externalCode;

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

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }
    }
}
