/*
 * Holds one row of a customer-destination view as flat get/set properties, each backed by a
 * private field, and turns three of them into localized export text. Setters only store the value:
 * none validates, converts or raises a change notice. Nullable ids and measures keep "not set"
 * apart from 0, while the non-nullable ones read 0 or false until assigned. The export properties
 * are computed on every get from the stored resource key and flags, looked up through the
 * localization resource manager, so their text follows the UI culture at the moment of reading.
 * CustomerItem points back to the customer that owns the destination.
 */
namespace ERP.Database.Views
{
    /// <summary>
    /// Related records (sales agents, vehicle type, pallet type, wrapping and strapping) are held
    /// as id, code and description side by side, so a row carries its display text with it.
    /// </summary>
    public class CustomerDestinationItem : BaseViewItem
    {
    // Fields
    private int _id;
    private string _destinationCode;
    private string _destinationExternalCode;
    private string _destinationName1;
    private string _destinationName2;
    private string _destinationName3;
    /// <summary>
    /// Non-nullable, so a row that was never filled reads 0 here rather than null.
    /// </summary>
    private int _customerId;
    private int _destinationId;
    private string _destinationCap;
    private string _destinationAddress;
    private int _destinationCityId;
    private string _destinationCity;
    private string _destinationProvince;
    private string _destinationRegion;
    /// <summary>
    /// From here on most links are int?, so a destination without the setting reads null, which is
    /// not the same as id 0.
    /// </summary>
    private int? _destinationPalletServiceId;
    /// <summary>
    /// A resource key, not display text; DestinationsPalletServiceExport turns it into text.
    /// </summary>
    private string _destinationsPalletServiceNameResourceKey;
    /// <summary>
    /// Three states: true, false, or null when nothing is stored.
    /// </summary>
    private bool? _destinationPalletServiceFallBacksToDefault;
    /// <summary>
    /// Null means no distance is stored; 0 is a stored distance of zero.
    /// </summary>
    private decimal? _destinationDistance;
    private int? _destinationTransportAreaId;
    private int? _destinationSalesAgent2Id;
    private string _destinationSalesAgent2Code;
    private string _destinationSalesAgent2Description;
    private int? _destinationSalesAgentId;
    private string _destinationSalesAgentCode;
    private string _destinationSalesAgentDescription;
    /// <summary>
    /// Plain bool, so an unfilled row reads false, which exports as No.
    /// </summary>
    private bool _destinationIsActive;
    private int? _destinationVehicleTypeId;
    private string _destinationVehicleTypeCode;
    private string _destinationVehicleTypeDescription;
    private int? _destinationsWrappingTypeId;
    private string _destinationsWrappingType;
    private int? _destinationsStrappingTypeId;
    private string _destinationsStrappingType;
    private int? _destinationPalletTypeId;
    private string _destinationPalletTypeCode;
    private string _destinationPalletTypeDescription;
    private int? _destinationMaxM3;
    private int? _destinationPalletMaxHeight;
    private int? _destinationOversize2;
    private int? _destinationOversize1;
    private int? _destinationCustomLabelQuantity;
    private string _destinationCustomLabelType;
    private int? _destinationStandardLabelQuantity;
    private string _destinationStandardLabelType;
    /// <summary>
    /// Plain ints kept apart from the nullable _destinationSalesAgent2Id and
    /// _destinationSalesAgentId above; here 0 stands in for unset.
    /// </summary>
    private int _salesAgent2Id;
    private int _salesAgentId;

    // Properties
    public override int Id
    {
      // Overrides the base Id with a plain field, so base code that reads Id sees exactly what was
      // assigned.
      get
      {
        return this._id;
      } 
      set
      {
        this._id = value;
      }
    }

    public string DestinationCode
    {
      get { return this._destinationCode; }
      set { this._destinationCode = value; }
    }

    public string DestinationExternalCode
    {
      get { return this._destinationExternalCode; }
      set { this._destinationExternalCode = value; }
    }

    public string DestinationName1
    {
      get { return this._destinationName1; }
      set { this._destinationName1 = value; }
    }

    public string DestinationName2
    {
      get { return this._destinationName2; }
      set { this._destinationName2 = value; }
    }

    public string DestinationName3
    {
      get { return this._destinationName3; }
      set { this._destinationName3 = value; }
    }

    public int CustomerId
    {
      get { return this._customerId; }
      set { this._customerId = value; }
    }

    public int DestinationId
    {
      get { return this._destinationId; }
      set { this._destinationId = value; }
    }

    public string DestinationCap
    {
      get { return this._destinationCap; }
      set { this._destinationCap = value; }
    }

    public string DestinationAddress
    {
      get { return this._destinationAddress; }
      set { this._destinationAddress = value; }
    }

    public int DestinationCityId
    {
      get { return this._destinationCityId; }
      set { this._destinationCityId = value; }
    }

    public string DestinationCity
    {
      get { return this._destinationCity; }
      set { this._destinationCity = value; }
    }

    public string DestinationProvince
    {
      get { return this._destinationProvince; }
      set { this._destinationProvince = value; }
    }

    public string DestinationRegion
    {
      get { return this._destinationRegion; }
      set { this._destinationRegion = value; }
    }

    public int? DestinationPalletServiceId
    {
      get { return this._destinationPalletServiceId; }
      set { this._destinationPalletServiceId = value; }
    }

    public string DestinationsPalletServiceNameResourceKey
    {
      get { return this._destinationsPalletServiceNameResourceKey; }
      set { this._destinationsPalletServiceNameResourceKey = value; }
    }

    /// <summary>
    /// DestinationPalletServiceFallBacksToDefaultExport maps false and null to the same No text.
    /// </summary>
    public bool? DestinationPalletServiceFallBacksToDefault
    {
      get { return this._destinationPalletServiceFallBacksToDefault; }
      set { this._destinationPalletServiceFallBacksToDefault = value; }
    }

    public decimal? DestinationDistance
    {
      get { return this._destinationDistance; }
      set { this._destinationDistance = value; }
    }

    public int? DestinationTransportAreaId
    {
      get { return this._destinationTransportAreaId; }
      set { this._destinationTransportAreaId = value; }
    }

    public int? DestinationSalesAgent2Id
    {
      get { return this._destinationSalesAgent2Id; }
      set { this._destinationSalesAgent2Id = value; }
    }

    public string DestinationSalesAgent2Code
    {
      get { return this._destinationSalesAgent2Code; }
      set { this._destinationSalesAgent2Code = value; }
    }

    public string DestinationSalesAgent2Description
    {
      get { return this._destinationSalesAgent2Description; }
      set { this._destinationSalesAgent2Description = value; }
    }

    public int? DestinationSalesAgentId
    {
      get { return this._destinationSalesAgentId; }
      set { this._destinationSalesAgentId = value; }
    }

    public string DestinationSalesAgentCode
    {
      get { return this._destinationSalesAgentCode; }
      set { this._destinationSalesAgentCode = value; }
    }

    public string DestinationSalesAgentDescription
    {
      get { return this._destinationSalesAgentDescription; }
      set { this._destinationSalesAgentDescription = value; }
    }

    public bool DestinationIsActive
    {
      get { return this._destinationIsActive; }
      set { this._destinationIsActive = value; }
    }

    public int? DestinationVehicleTypeId
    {
      get { return this._destinationVehicleTypeId; }
      set { this._destinationVehicleTypeId = value; }
    }

    public string DestinationVehicleTypeCode
    {
      get { return this._destinationVehicleTypeCode; }
      set { this._destinationVehicleTypeCode = value; }
    }

    public string DestinationVehicleTypeDescription
    {
      get { return this._destinationVehicleTypeDescription; }
      set { this._destinationVehicleTypeDescription = value; }
    }

    public int? DestinationsWrappingTypeId
    {
      get { return this._destinationsWrappingTypeId; }
      set { this._destinationsWrappingTypeId = value; }
    }

    public string DestinationsWrappingType
    {
      get { return this._destinationsWrappingType; }
      set { this._destinationsWrappingType = value; }
    }

    public int? DestinationsStrappingTypeId
    {
      get { return this._destinationsStrappingTypeId; }
      set { this._destinationsStrappingTypeId = value; }
    }

    public string DestinationsStrappingType
    {
      get { return this._destinationsStrappingType; }
      set { this._destinationsStrappingType = value; }
    }

    public int? DestinationPalletTypeId
    {
      get { return this._destinationPalletTypeId; }
      set { this._destinationPalletTypeId = value; }
    }

    public string DestinationPalletTypeCode
    {
      get { return this._destinationPalletTypeCode; }
      set { this._destinationPalletTypeCode = value; }
    }

    public string DestinationPalletTypeDescription
    {
      get { return this._destinationPalletTypeDescription; }
      set { this._destinationPalletTypeDescription = value; }
    }

    public int? DestinationMaxM3
    {
      get { return this._destinationMaxM3; }
      set { this._destinationMaxM3 = value; }
    }

    public int? DestinationPalletMaxHeight
    {
      get { return this._destinationPalletMaxHeight; }
      set { this._destinationPalletMaxHeight = value; }
    }

    public int? DestinationOversize2
    {
      get { return this._destinationOversize2; }
      set { this._destinationOversize2 = value; }
    }

    public int? DestinationOversize1
    {
      get { return this._destinationOversize1; }
      set { this._destinationOversize1 = value; }
    }

    public int? DestinationCustomLabelQuantity
    {
      get { return this._destinationCustomLabelQuantity; }
      set { this._destinationCustomLabelQuantity = value; }
    }

    public string DestinationCustomLabelType
    {
      get { return this._destinationCustomLabelType; }
      set { this._destinationCustomLabelType = value; }
    }

    public int? DestinationStandardLabelQuantity
    {
      get { return this._destinationStandardLabelQuantity; }
      set { this._destinationStandardLabelQuantity = value; }
    }

    public string DestinationStandardLabelType
    {
      get { return this._destinationStandardLabelType; }
      set { this._destinationStandardLabelType = value; }
    }

    /// <summary>
    /// Separate from DestinationSalesAgent2Id; setting one leaves the other unchanged.
    /// </summary>
    public int SalesAgent2Id
    {
      get { return this._salesAgent2Id; }
      set { this._salesAgent2Id = value; }
    }

    public int SalesAgentId
    {
      get { return this._salesAgentId; }
      set { this._salesAgentId = value; }
    }

    /// <summary>
    /// Setting this only stores the reference: it neither adds this row to that customer's
    /// CustomerDestinationItems nor changes CustomerId.
    /// </summary>
    public virtual CustomerItem CustomerItem { get; set; }

    /// <summary>
    /// Computed on every read rather than stored, so it always matches the current key and UI
    /// culture.
    /// </summary>
    public string DestinationsPalletServiceExport
    {
      get
      {
        // The check keeps a null key away from ResourceManager.GetString, which throws
        // ArgumentNullException on null; null and empty keys both give an empty string without any
        // lookup.
        if (!string.IsNullOrEmpty(this.DestinationsPalletServiceNameResourceKey))
                {
          // GetString(string) uses the current UI culture, so the same key can export differently
          // under another culture.
          return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(this.DestinationsPalletServiceNameResourceKey);
        }
        return string.Empty;
      }
    }

    public string DestinationPalletServiceFallBacksToDefaultExport
    {
      get
      {
        // Null and false both take this branch: null fails HasValue, and the right side only runs
        // when HasValue is true, where Value == false picks No. Example: null gives the No text,
        // false gives No, true gives Yes.
        if (!this.DestinationPalletServiceFallBacksToDefault.HasValue || this.DestinationPalletServiceFallBacksToDefault.HasValue && this.DestinationPalletServiceFallBacksToDefault.Value == false)
        {
          // Reuses the shared Yes/No button texts as export values, so flag columns read the same
          // as the buttons.
          return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
        }
        return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text");
      }
    }

    public string DestinationIsActiveExport
    {
      get
      {
        // The bool is non-nullable, so there are just two outcomes, using the same keys as the
        // pallet service flag above.
        if (!this.DestinationIsActive)
        {
          return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
        }
        return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text");
      }
    }

    }

}
