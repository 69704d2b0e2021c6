/*
 * Carries one pallet type: its code, three descriptions, dimensions, supplier flag and quality
 * reference, plus the PalletTypeDetailItem lines that list its components. Properties only store
 * values. IsFromSupplier_Export is the one derived value, turning the flag into localised yes/no
 * text.
 */
namespace ERP.Database.Views
{
    using System.ComponentModel.DataAnnotations.Schema;

    public class PalletTypeItem : BaseViewItem
    {
        private int _id;
        private string _code;
        private string _description1;
        private string _description2;
        private string _description3;
        private string _dimensions;
        private bool _isFromSupplier;
        private int? _palletTypeQualityId;
        private string _palletTypeQualityFullName;

        /// <summary>
        /// Starts the detail collection empty so callers can add to it or loop over it without a
        /// null check. Nothing here sets PalletTypeItem or PalletTypeId on the lines added, so the
        /// two sides of the link match only if whoever fills them sets both.
        /// </summary>
        public PalletTypeItem()
        {
            PalletTypeDetailItems = new System.Collections.ObjectModel.ObservableCollection<PalletTypeDetailItem>();
        }

        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string Description1
        {
            get { return _description1; }
            set { _description1 = value; }
        }

        public string Description2
        {
            get { return _description2; }
            set { _description2 = value; }
        }

        public string Description3
        {
            get { return _description3; }
            set { _description3 = value; }
        }

        public string Dimensions
        {
            get { return _dimensions; }
            set { _dimensions = value; }
        }

        /// <summary>
        /// Read by IsFromSupplier_Export, which gives null instead of text if its resource key is
        /// not found.
        /// </summary>
        public bool IsFromSupplier
        {
            get { return _isFromSupplier; }
            set { _isFromSupplier = value; }
        }

        /// <summary>
        /// The supplier flag as the localised yes or no text the export shows.
        /// </summary>
        public string IsFromSupplier_Export => IsFromSupplier ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");

        public int? PalletTypeQualityId
        {
            get { return _palletTypeQualityId; }
            set { _palletTypeQualityId = value; }
        }

        public string PalletTypeQualityFullName
        {
            get { return _palletTypeQualityFullName; }
            set { _palletTypeQualityFullName = value; }
        }

        public virtual System.Collections.ObjectModel.ObservableCollection<PalletTypeDetailItem> PalletTypeDetailItems { get; set; }
    }
}
