/*
 * A plain data holder for one customer status row: an Id overriding the base view item's, plus
 * code, description and active flag, each a get/set over a private field with no checks.
 */
namespace ERP.Database.Views
{
    public class CustomerStatusItem : BaseViewItem
    {
        private int _id;
        private string _code;
        private string _description;
        private bool _isActive;

        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public string Code
        {
            get { return this._code; }
            set { this._code = value; }
        }

        public string Description
        {
            get { return this._description; }
            set { this._description = value; }
        }

        public bool IsActive
        {
            get { return this._isActive; }
            set { this._isActive = value; }
        }
    }
}
