/*
 * Declares plain result shapes for DYNAPACKIO queries. Each class is a flat set of public
 * auto-properties with lowercase names, one class per kind of row returned (machines, pallet
 * types, paper types, destinations, address books and more). None of them derives from BaseEntity
 * or calls SetProperty, so unlike the entity classes they carry no change handling and no
 * navigation; they only hold values. Optional members are typed Nullable<T>, and every
 * non-nullable int, decimal or bool reads 0 or false when no value is assigned.
 */
using System;

namespace ERP.Database {
    /// <summary>
    /// Keyed by dynaId rather than id. tableId and tableName are both carried as plain values, so
    /// nothing here keeps them consistent. comboBoxId is the only nullable member.
    /// </summary>
    public class DYNAPACKIO_GetAdditionalFieldDefinitionsResult {
        public int dynaId { get; set; }
        public int tableId { get; set; }
        public string tableName { get; set; }
        public int sequence { get; set; }
        public string description { get; set; }
        public string fieldType { get; set; }
        public bool isDeleted { get; set; }
        public string name { get; set; }
        public bool isRequired { get; set; }
        public string prefix { get; set; }
        public string suffix { get; set; }
        public string defaultValue { get; set; }
        public bool shouldSync { get; set; }
        public Nullable<int> comboBoxId { get; set; }
        public string group { get; set; }
    }

    /// <summary>
    /// The widest result here, holding capacity, cost and scheduling values for a machine.
    /// machineGroupId and speedMeasureUnitId are required ints, while productId, supplierId,
    /// businessUnitId, printingPlateProductId and cuttingModeId are nullable and may be absent.
    /// </summary>
    public class DYNAPACKIO_GetMachinesResult {
        public int id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public int machineGroupId { get; set; }
        public Nullable<int> printingUnits { get; set; }
        public Nullable<int> cuttingModeId { get; set; }
        public Nullable<int> skipFeed { get; set; }
        public Nullable<bool> canInfeederRotate { get; set; }
        public Nullable<int> gluingUnits { get; set; }
        public int speed { get; set; }
        /// <summary>
        /// setUpTime and wastePercent are decimal, while waste and wastePerColor are int. The class
        /// holds them side by side and computes nothing from them.
        /// </summary>
        public decimal setUpTime { get; set; }
        public decimal wastePercent { get; set; }
        public int waste { get; set; }
        public bool isDeleted { get; set; }
        public Nullable<int> maxScoresNumber { get; set; }
        public Nullable<int> paintingUnits { get; set; }
        public Nullable<decimal> inkQuantity { get; set; }
        public Nullable<decimal> paintQuantity { get; set; }
        public Nullable<int> productId { get; set; }
        public Nullable<int> supplierId { get; set; }
        public bool isToolMandatory { get; set; }
        public int speedMeasureUnitId { get; set; }
        /// <summary>
        /// firstFreeDate and secondFreeDate are nullable DateTime, so a machine row may carry
        /// neither date.
        /// </summary>
        public Nullable<System.DateTime> firstFreeDate { get; set; }
        public Nullable<System.DateTime> secondFreeDate { get; set; }
        public int leadTime { get; set; }
        public Nullable<decimal> minimumProductionTime { get; set; }
        public Nullable<int> printingMode { get; set; }
        public Nullable<int> businessUnitId { get; set; }
        public bool areRibbonsSupported { get; set; }
        public bool shouldBlockEstimateIfCostIsZero { get; set; }
        public bool canLaminate { get; set; }
        public Nullable<decimal> inkCostPerM2 { get; set; }
        public Nullable<decimal> paintCostPerM2 { get; set; }
        public Nullable<decimal> glueCostPerM2 { get; set; }
        public Nullable<int> printingPlateProductId { get; set; }
        public int wastePerColor { get; set; }
        public Nullable<decimal> defaultPaintCoverage { get; set; }
        public Nullable<decimal> defaultInkCoverage { get; set; }
    }

    /// <summary>
    /// Width and length are required ints. Every height, weight, oversize and price member is
    /// nullable, so each one may be missing on its own.
    /// </summary>
    public class DYNAPACKIO_GetPalletTypesResult {
        public int id { get; set; }
        public string code { get; set; }
        public string description1 { get; set; }
        public int width { get; set; }
        public int length { get; set; }
        public bool isDeleted { get; set; }
        public Nullable<decimal> palletWeight { get; set; }
        public string description2 { get; set; }
        public string description3 { get; set; }
        public Nullable<int> maxHeight { get; set; }
        public Nullable<int> palletHeight { get; set; }
        public Nullable<int> oversize1 { get; set; }
        public Nullable<int> oversize2 { get; set; }
        public Nullable<decimal> estimatePrice { get; set; }
        public bool isFromSupplier { get; set; }
        public Nullable<decimal> estimateRoutingPrice { get; set; }
        public Nullable<int> palletTypeQualityId { get; set; }
        public Nullable<decimal> estimateLossPrice { get; set; }
    }



    /// <summary>
    /// code and externalCode are independent strings, and nothing here links one to the other.
    /// </summary>
    public class DYNAPACKIO_GetBusinessUnitsResult {
        public int id { get; set; }
        public string code { get; set; }
        public string externalCode { get; set; }
        public string description { get; set; }
        public bool isDeleted { get; set; }
    }

    /// <summary>
    /// bomType is stored as a bare int, not an enum, so this class places no limit on its values.
    /// </summary>
    public class DYNAPACKIO_GetPrototypeTypesResult {
        public int id { get; set; }
        public string code { get; set; }
        public int bomType { get; set; }
        public string description { get; set; }
        public bool isDeleted { get; set; }
    }

    /// <summary>
    /// Holds a single additional-field value. recordId and additionalFieldDefinitionId point to
    /// rows by number only, and value is always a string.
    /// </summary>
    public class DYNAPACKIO_GetAdditionalFieldsResult {
        public int dynaId { get; set; }
        public int recordId { get; set; }
        public string value { get; set; }
        public int additionalFieldDefinitionId { get; set; }
        public bool isDeleted { get; set; }
    }

    /// <summary>
    /// fixCostM2 and fixCostUnit are both nullable decimals, so a category may carry either, both
    /// or neither.
    /// </summary>
    public class DYNAPACKIO_GetProductCategoriesResult {
        public int dynaId { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public bool isDeleted { get; set; }
        public string externalCode { get; set; }
        public bool isThirdParty { get; set; }
        public bool excludeFromInventory { get; set; }
        public string customsTariffCode { get; set; }
        public string purchaseCounterpart { get; set; }
        public string saleCounterpart { get; set; }
        public Nullable<decimal> fixCostM2 { get; set; }
        public Nullable<decimal> fixCostUnit { get; set; }
    }

    public class DYNAPACKIO_GetFinishingsResult {
        public int dynaId { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public bool isDeleted { get; set; }
    }

    /// <summary>
    /// Has an isDefault flag, as the destinations, quote statuses and currencies results do.
    /// Nothing in these classes stops several rows from having it set.
    /// </summary>
    public class DYNAPACKIO_GetConaiCodificationsResult {
        public int id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public bool isDeleted { get; set; }
        public bool isDefault { get; set; }
    }

    /// <summary>
    /// grammage and actualGrammage are separate required ints. fatherPaperTypeId and
    /// warehousePaperTypeId are nullable, so a paper type may reference neither.
    /// </summary>
    public class DYNAPACKIO_GetPaperTypesResult {
        public int id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public int grammage { get; set; }
        public decimal sct { get; set; }
        public int colorId { get; set; }
        public bool isDeleted { get; set; }
        public int actualGrammage { get; set; }
        public Nullable<decimal> thickness { get; set; }
        public Nullable<int> fatherPaperTypeId { get; set; }
        public Nullable<int> warehousePaperTypeId { get; set; }
        public Nullable<decimal> cobb { get; set; }
        public string externalCode { get; set; }
        public bool hasCertification { get; set; }
        public Nullable<decimal> recycledPercentage { get; set; }
    }

    /// <summary>
    /// Each minimum and maximum production bound is a separate nullable decimal. Nothing here
    /// checks that a minimum stays at or below its maximum.
    /// </summary>
    public class DYNAPACKIO_GetFluteDefinitionsResult {
        public int id { get; set; }
        public string code { get; set; }
        public string flute { get; set; }
        public decimal takeUpFactor { get; set; }
        public decimal thickness { get; set; }
        public int position { get; set; }
        public bool isDeleted { get; set; }
        public Nullable<int> dimension1Increase { get; set; }
        public Nullable<int> dimension2Increase { get; set; }
        public Nullable<int> sheetsPerMeter { get; set; }
        public int leadTime { get; set; }
        public Nullable<int> sheetsOrdersFinishedGoodProductGroupId { get; set; }
        public Nullable<int> papersNumber { get; set; }
        public Nullable<int> sheetsOrdersFinishedGoodProductCategoryId { get; set; }
        public Nullable<int> sheetsOrdersDefaultMachineId { get; set; }
        public Nullable<int> maxSheetsPerStack { get; set; }
        public Nullable<decimal> minimumProductionM2Quantity { get; set; }
        public Nullable<decimal> maximumProductionM2Quantity { get; set; }
        public Nullable<decimal> minimumProductionLinearMeters { get; set; }
        public Nullable<decimal> maximumProductionLinearMeters { get; set; }
        public string externalCode { get; set; }
    }


    /// <summary>
    /// Rows are grouped only by the dropdownKey string. sequence is nullable, so some values may
    /// have no ordering.
    /// </summary>
    public class DYNAPACKIO_GetComboBoxesResult {
        public int dynaId { get; set; }
        public string dropdownKey { get; set; }
        public string value { get; set; }
        public Nullable<int> sequence { get; set; }
        public bool fromDynapack { get; set; }
    }

    /// <summary>
    /// Has no isDeleted flag, unlike most results here. tableRecordId ties the attachment to a
    /// record by number only.
    /// </summary>
    public class DYNAPACKIO_GetAttachmentsResult {
        public int dynaId { get; set; }
        public int tableRecordId { get; set; }
        public string name { get; set; }
        public string typeName { get; set; }
        public string path { get; set; }
    }

    /// <summary>
    /// fatherCustomerStatisticalGroupId is nullable and refers to another group by number, so rows
    /// holding null have no such reference.
    /// </summary>
    public class DYNAPACKIO_GetCustomerStatisticalGroupResult {
        public int id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public bool isDeleted { get; set; }
        public Nullable<int> fatherCustomerStatisticalGroupId { get; set; }
    }




    /// <summary>
    /// Carries both id and destinationId alongside customerId. cityId is a required int here,
    /// whereas Driver.CityId is int?, so a row without a city reads 0 rather than null.
    /// </summary>
    public class DYNAPACKIO_GetDestinationsResult {
        public int id { get; set; }
        public int customerId { get; set; }
        public int destinationId { get; set; }
        public string code { get; set; }
        public string externalCode { get; set; }
        public bool isDefault { get; set; }
        public bool isDeleted { get; set; }
        public bool isActive { get; set; }
        public string name1 { get; set; }
        public string name2 { get; set; }
        public string name3 { get; set; }
        public string cap { get; set; }
        public string address { get; set; }
        public Nullable<decimal> distance { get; set; }
        public int cityId { get; set; }
    }

    /// <summary>
    /// Combines two ids, addressBookDetailsDynaId and addressBookDynaId, with a rowNumber.
    /// customerId and destinationId are nullable, so an entry may belong to neither.
    /// </summary>
    public class DYNAPACKIO_GetAddressBooksResult {
        public int addressBookDetailsDynaId { get; set; }
        public int addressBookDynaId { get; set; }
        public string addressType { get; set; }
        public string documentType { get; set; }
        public string value { get; set; }
        public string name { get; set; }
        public Nullable<int> customerId { get; set; }
        public Nullable<int> destinationId { get; set; }
        public int rowNumber { get; set; }
        public bool isDeleted { get; set; }
    }

    /// <summary>
    /// resultId is a bool, so it holds only true or false. color is a free string, and no format is
    /// checked here.
    /// </summary>
    public class DYNAPACKIO_GetQuoteStatusesResult {
        public int dynaId { get; set; }
        public int sequence { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public bool resultId { get; set; }
        public bool isDefault { get; set; }
        public bool isDeleted { get; set; }
        public string color { get; set; }
    }

    /// <summary>
    /// Like the combo box and attachment results, it has no isDeleted member. symbol is a string
    /// separate from code.
    /// </summary>
    public class DYNAPACKIO_GetCurrenciesResult {
        public int id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public string symbol { get; set; }
        public bool isDefault { get; set; }
    }


}
