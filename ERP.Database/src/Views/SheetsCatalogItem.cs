/*
 * Header view of a sheets catalog: customer, agent and commercial ids with their codes and
 * descriptions, validity dates, measure units, currency, carriage and distance settings, plus a
 * collection of row items. IsActive and HasRenewalToString follow the same rules as in
 * SalesCatalogRowItem and are recomputed on every read. Every other member only stores what it is
 * given and raises no PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using MongoDB.Bson.Serialization.Attributes;

namespace ERP.Database.Views
{
    [Serializable]
    public class SheetsCatalogItem : BaseViewItem
    {
        private int _id;
        public override int Id { get => _id; set => _id = value; }

        /// <summary>
        /// Customer, agent and commercial ids are non-nullable, so unassigned ones read as 0. The
        /// codes and descriptions further down are separate strings and are not looked up from
        /// these ids.
        /// </summary>
        private int _customerId;
        public int CustomerId { get => _customerId; set => _customerId = value; }

        private int _salesAgentId;
        public int SalesAgentId { get => _salesAgentId; set => _salesAgentId = value; }

        private int _salesAgent2Id; 
        public int SalesAgent2Id { get => _salesAgent2Id; set => _salesAgent2Id = value; }

        private int _commercialId;
        public int CommercialId { get => _commercialId; set => _commercialId = value; }

        private int _commercial2Id; 
        public int Commercial2Id { get => _commercial2Id; set => _commercial2Id = value; }

        private int _commercial3Id; 
        public int Commercial3Id { get => _commercial3Id; set => _commercial3Id = value; }

        private string _customerCode;
        public string CustomerCode { get => _customerCode; set => _customerCode = value; }

        private string _customerName1;
        public string CustomerName1 { get => _customerName1; set => _customerName1 = value; }

        /// <summary>
        /// The three customer name parts are held separately; nothing here joins them.
        /// </summary>
        private string _customerName2;
        public string CustomerName2 { get => _customerName2; set => _customerName2 = value; }

        private string _customerName3;
        public string CustomerName3 { get => _customerName3; set => _customerName3 = value; }

        /// <summary>
        /// With both dates left at DateTime.MinValue, IsActive is false, because the expiration
        /// then lies before today.
        /// </summary>
        private DateTime _effectiveDate;
        public DateTime EffectiveDate { get => _effectiveDate; set => _effectiveDate = value; }

        private DateTime _expirationDate;
        public DateTime ExpirationDate { get => _expirationDate; set => _expirationDate = value; }

        private string _description;
        public string Description { get => _description; set => _description = value; }

        private bool _hasRenewal;
        public bool HasRenewal { get => _hasRenewal; set => _hasRenewal = value; }

        /// <summary>
        /// Uses the same resource keys as SalesCatalogRowItem: the No button text when HasRenewal
        /// is false, otherwise the renewed label.
        /// </summary>
        public string HasRenewalToString =>
            !HasRenewal ? Infralution.Localization.Wpf.Properties.Resources.Default_Actions_No_Button_Text :
            Infralution.Localization.Wpf.Properties.Resources.Entities_SalesCatalogRow_Properties_Renewed_Label;

        /// <summary>
        /// Inclusive on both ends against midnight today. An EffectiveDate of today at 00:00 counts
        /// as active, but one of today at 09:00 keeps the catalog inactive for the whole day.
        /// </summary>
        public bool IsActive => EffectiveDate <= DateTime.Today && ExpirationDate >= DateTime.Today;


        /// <summary>
        /// Quantity and price each have their own unit code, so the two can differ;
        /// QuantityMeasureUnitType stores a separate int beside the quantity code.
        /// </summary>
        private string _quantityMeasureUnitCode;
        public string QuantityMeasureUnitCode { get => _quantityMeasureUnitCode; set => _quantityMeasureUnitCode = value; }

        private string _priceMeasureUnitCode; 
        public string PriceMeasureUnitCode { get => _priceMeasureUnitCode; set => _priceMeasureUnitCode = value; }


        private string _salesAgentCode; 
        public string SalesAgentCode { get => _salesAgentCode; set => _salesAgentCode = value; }

        private string _salesAgentDescription; 
        public string SalesAgentDescription { get => _salesAgentDescription; set => _salesAgentDescription = value; }

        private string _salesAgent2Code; 
        public string SalesAgent2Code { get => _salesAgent2Code; set => _salesAgent2Code = value; }

        private string _salesAgent2Description; 
        public string SalesAgent2Description { get => _salesAgent2Description; set => _salesAgent2Description = value; }

        private string _commercial1Code; 
        public string Commercial1Code { get => _commercial1Code; set => _commercial1Code = value; }

        private string _commercial1Description;
        public string Commercial1Description { get => _commercial1Description; set => _commercial1Description = value; }

        private string _commercial2Code; 
        public string Commercial2Code { get => _commercial2Code; set => _commercial2Code = value; }

        private string _commercial2Description; 
        public string Commercial2Description { get => _commercial2Description; set => _commercial2Description = value; }

        private string _commercial3Code; 
        public string Commercial3Code { get => _commercial3Code; set => _commercial3Code = value; }

        private string _commercial3Description; 
        public string Commercial3Description { get => _commercial3Description; set => _commercial3Description = value; }

        private int _currencyId; 
        public int CurrencyId { get => _currencyId; set => _currencyId = value; }

        /// <summary>
        /// CarriageTypeId and MaximumDistance are nullable and can be absent, while CurrencyId is a
        /// plain int that reads 0 if never set.
        /// </summary>
        private int? _carriageTypeId; 
        public int? CarriageTypeId { get => _carriageTypeId; set => _carriageTypeId = value; }

        private decimal? _maximumDistance; 
        public decimal? MaximumDistance { get => _maximumDistance; set => _maximumDistance = value; }

        private int _quantityMeasureUnitType; 
        public int QuantityMeasureUnitType { get => _quantityMeasureUnitType; set => _quantityMeasureUnitType = value; }
        
        /// <summary>
        /// Starts with an empty row collection, so rows can be added without a null check unless
        /// the public setter has replaced it.
        /// </summary>
        public SheetsCatalogItem() =>
            SheetsCatalogRowItems = new ObservableCollection<SheetsCatalogRowItem>();

        public virtual ObservableCollection<SheetsCatalogRowItem> SheetsCatalogRowItems
        {
            get;
            set;
        }
    }
}
