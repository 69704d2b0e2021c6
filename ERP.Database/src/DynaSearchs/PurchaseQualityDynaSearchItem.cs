/*
 * Holds one purchase quality search row for DYNASEARCH_PurchaseQualities and derives display text
 * on each read. The outer and inner liner color names are translated through the resource manager,
 * and FullName joins Code and Description.
 */
using Infralution.Localization.Wpf.Properties;
using System;
using System.Text;

namespace ERP.Database.DynaSearchs
{
    public class PurchaseQualityDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string Code { get; set; }
        public decimal Ect { get; set; }
        public int Grammage { get; set; }
        public decimal Thickness { get; set; }
        public String TranslatedOuterlinerColorName
        {
            get
            {
                // A null color name returns an empty string instead of reaching GetString; a name
                // with no resource entry still comes back as null.
                if (this.OuterlinerColorName == null) return "";
                return Resources.ResourceManager.GetString(this.OuterlinerColorName);
            }
        }
        public String TranslatedInnerlinerColorName
        {
            get
            {
                if (this.InnerlinerColorName == null) return "";
                return Resources.ResourceManager.GetString(this.InnerlinerColorName);
            }
        }
        public string OuterlinerColorName { get; set; }
        public string InnerlinerColorName { get; set; }
        public string Description { get; set; }
        public int SupplierId { get; set; }
        public int OuterlinerColorId { get; set; }
        public int InnerlinerColorId { get; set; }
        public string FullName
        {
            get
            {
                // With Code "Q1" and Description "Kraft" this gives "Q1 - Kraft". A null or empty
                // Description yields only the Code, which may itself be null.
                if (!string.IsNullOrEmpty(this.Description)) return $"{Code} - {Description}";
                return Code;
            }
        }
    }
}
