using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Bank : BaseEntity
    {
        private string _abi;
        private string _cab;
        private string _description;
        private string _accountNumber;
        private string _iban;

        public string Abi
        {
            get { return _abi; }
            set { SetProperty(ref _abi, value, nameof(Abi)); }
        }

        public string Cab
        {
            get { return _cab; }
            set { SetProperty(ref _cab, value, nameof(Cab)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public string AccountNumber
        {
            get { return _accountNumber; }
            set { SetProperty(ref _accountNumber, value, nameof(AccountNumber)); }
        }

        public string Iban
        {
            get { return _iban; }
            set { SetProperty(ref _iban, value, nameof(Iban)); }
        }
    }
}
