/*
 * Holds one location on a carrier's route as a code, description, order position and two flags,
 * each stored through SetProperty from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A place a carrier passes through, and whether a truck may load or must be sealed there.
    /// </summary>
    public class CarrierLocation : BaseEntity
    {
        /// <summary>
        /// Both flags default to false, so a new location neither allows loading nor asks for a
        /// seal until set.
        /// </summary>
        private bool _canLoadTruck;
        private string _code;
        private string _description;
        private bool _mustApplySeal;
        /// <summary>
        /// Sequence is stored as given, and nothing here keeps the numbers unique or gap-free.
        /// </summary>
        private int _sequence;

        public bool CanLoadTruck
        {
            get { return _canLoadTruck; }
            set { SetProperty(ref _canLoadTruck, value); }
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

        public bool MustApplySeal
        {
            get { return _mustApplySeal; }
            set { SetProperty(ref _mustApplySeal, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }
    }
}
