/*
 * Carries one carrier movement as a flat row: who recorded it, which carrier and vehicle type,
 * which location, when, and the license plate. Each id is stored next to the display text for the
 * same entity, for example CarrierLocationId with its code and description, and nothing here keeps
 * the two in step, so whoever fills the row must set both. All properties are plain field-backed
 * get/set pairs with no change notification.
 */
using System;

namespace ERP.Database.Views
{
    public class CarrierMovementItem : BaseViewItem
    {
		private int _id;
		private int _userId;
		private string _userFullName;
		private int _carrierId;
		private string _carrierDescription;
		private string _carrierVehicleTypeDescription;
		private int _carrierLocationId;
		private string _carrierLocationDescription;
		private string _carrierLocationCode;
		private DateTime _carrierMovementDate;
		private int _carrierVehicleTypeId;
		private string _licensePlate;
		public override int Id
		{
			get => _id;
			set => _id = value;
		}
		public int UserId
		{
			get => _userId;
			set => _userId = value;
		}
		public string UserFullName
		{
			get => _userFullName;
			set => _userFullName = value;
		}
		public int CarrierId
		{
			get => _carrierId;
			set => _carrierId = value;
		}
		public string CarrierDescription
		{
			get => _carrierDescription;
			set => _carrierDescription = value;
		}
		public string CarrierVehicleTypeDescription
		{
			get => _carrierVehicleTypeDescription;
			set => _carrierVehicleTypeDescription = value;
		}
		public int CarrierLocationId
		{
			get => _carrierLocationId;
			set => _carrierLocationId = value;
		}
		public string CarrierLocationDescription
		{
			get => _carrierLocationDescription;
			set => _carrierLocationDescription = value;
		}
		public string CarrierLocationCode
		{
			get => _carrierLocationCode;
			set => _carrierLocationCode = value;
		}
		/// <summary>
		/// A non-nullable DateTime, so an unset movement date reads as DateTime.MinValue, not null.
		/// </summary>
		public DateTime CarrierMovementDate
		{
			get => _carrierMovementDate;
			set => _carrierMovementDate = value;
		}
		public int CarrierVehicleTypeId
		{
			get => _carrierVehicleTypeId;
			set => _carrierVehicleTypeId = value;
		}
		public string LicensePlate
		{
			get => _licensePlate;
			set => _licensePlate = value;
		}
	}
}
