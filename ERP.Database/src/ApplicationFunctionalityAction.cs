using System;

namespace ERP.Database
{
    /// <summary>
    /// An action of a part of the program, named by a resource key.
    /// </summary>
    public class ApplicationFunctionalityAction : BaseEntity
    {
        private int? _applicationFunctionalityId;
        private string _nameResourceKey;

        public int? ApplicationFunctionalityId
        {
            get { return _applicationFunctionalityId; }
            set { SetProperty(ref _applicationFunctionalityId, value); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value); }
        }

        public virtual ApplicationFunctionality ApplicationFunctionality { get; set; }
    }
}
