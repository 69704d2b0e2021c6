/*
 * Holds one quote status with a code, colour, description, default flag and sequence number, all
 * set through SetProperty. Quote refers to a status only by QuoteStatusId.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A quote status with its code, colour, order and default flag.
    /// </summary>
    public class QuoteStatus : BaseEntity
    {
        private string _code;
        private string _color;
        private string _description;
        private bool _isDefault;
        /// <summary>
        /// Integer ordering value that starts at 0; the class does not keep sequences unique.
        /// </summary>
        private int _sequence;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Color
        {
            get { return _color; }
            set { SetProperty(ref _color, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }
    }
}
