/*
 * Defines an iter by code and description, with two optional type ids and its activities. The
 * activity collection is created in the constructor, so a new iter never starts with a null list.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A procedure of activities that projects follow, with its type.
    /// </summary>
    public class Iter : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// TypeId and IterTypeId are two separate nullable ints. Only IterTypeId is paired by name
        /// with a navigation, IterType below, and nothing here keeps the id and the navigation in
        /// step.
        /// </summary>
        private int? _typeId;
        private int? _iterTypeId;
        public Iter()
        {
            Activities = new ObservableCollection<Activity>();
        }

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

        public int? TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

        public int? IterTypeId
        {
            get { return _iterTypeId; }
            set { SetProperty(ref _iterTypeId, value); }
        }

        public virtual ObservableCollection<Activity> Activities { get; set; }
        public virtual IterType IterType { get; set; }
    }
}
