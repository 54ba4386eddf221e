/*
 * Plain data-transfer classes for building, beacon, lock, card-holder, emergency and log data,
 * with no logic of their own. Most are marked for DataContractSerializer and list each wire field
 * with DataMember. EmergencyMessage, EmergencyReportInfo and EmergencyReportInfoMessage carry no
 * attributes. DataContractSerializer handles such types by serializing every public read/write
 * property. Several ids and dates travel as strings, so callers must parse or convert them and
 * handle any format errors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
	/// <summary>
	/// The DataMember attributes set no Name, so each wire name is the property name exactly as
	/// spelled here. Renaming a property breaks the other side of the exchange.
	/// </summary>
	[DataContract]
	public class AllegionLockTour
	{
		[DataMember]
		public int UsrID { get; set; }
		[DataMember]
		public Int16 AdaEn { get; set; }
		/// <summary>
		/// The activation and expiry times are plain strings, so no date format is checked when
		/// serializing.
		/// </summary>
		[DataMember]
		public string ActDtTm { get; set; }
		[DataMember]
		public string ExpDtTm { get; set; }
		[DataMember]
		public string Fnctn { get; set; }
		/// <summary>
		/// This list is null after deserialization if the field is absent, since no constructor or
		/// initializer creates it.
		/// </summary>
		[DataMember]
		public List<int> CrSch { get; set; }
		[DataMember]
		public string PrimeCr { get; set; }
		[DataMember]
		public string PrCrTyp { get; set; }
		[DataMember]
		public string ScndCr { get; set; }
		[DataMember]
		public string ScndCrTyp { get; set; }
	}

	[DataContract]
	public class AuthorizerScope
	{
        /// <summary>
        /// IgnoreDataMember keeps InstId out of the serialized form. It is only meaningful inside
        /// the process that sets it; only InstIdList crosses the wire.
        /// </summary>
        [IgnoreDataMember]
	    public int InstId { get; set; }
        [DataMember]
        public string BuildingName { get; set; }
        [DataMember]
        public int BuildingId { get; set; }
        [DataMember]
        public string BuildingNumber { get; set; }
        [DataMember]
        public bool IsPreferredBldg { get; set; }
		[DataMember]
		public List<int> InstIdList { get; set; }
	}

	[DataContract]
	public class EmergencyTypes
	{
		[DataMember]
		public int EmergencyTypeId { get; set; }
		[DataMember]
		public string EmergencyType { get; set; }
		[DataMember]
		public string EmergencyTypeMessage { get; set; }
		/// <summary>
		/// This flag is an int rather than a bool, so any integer value passes through unchecked.
		/// </summary>
		[DataMember]
		public int EmergencyEnableForCardHolder { get; set; }
	}

	[DataContract]
	public class GetAllCardHolder
	{
		[DataMember]
		public int CardHolderId { get; set; }
		[DataMember]
		public string FirstName { get; set; }
		[DataMember]
		public string LastName { get; set; }
		[DataMember]
		public string ProfileImage { get; set; }
		[DataMember]
		public string MobileNumber { get; set; }
		[DataMember]
		public string EmailId { get; set; }
		[DataMember]
		public List<int> CardIdList { get; set; }
	}
	[DataContract]
	public class GetEmergencyDetails
	{
		[DataMember]
		public string EmergencySubject { get; set; }
		[DataMember]
		public string EmergencyBody { get; set; }
		[DataMember]
		public int EnterpriseId { get; set; }
		[DataMember]
		public int BuildingId { get; set; }
		/// <summary>
		/// The id is a Guid here but a string in EmergencyMessage. Moving between the two classes
		/// needs an explicit parse or ToString.
		/// </summary>
		[DataMember]
		public Guid EmergencyId { get; set; }
		[DataMember]
		public EmergencyType EmergencyType { get; set; }
		[DataMember]
		public bool IsDrillMode { get; set; }
		/// <summary>
		/// EmergencyStatus is also used by EmergencyMessage.Status, so both classes depend on the
		/// same set of values.
		/// </summary>
		[DataMember]
		public EmergencyStatus EmergencyStatus { get; set; }
		[DataMember]
		public int EnableLiveUpdates { get; set; }
	}


	[DataContract]
	public class Hotspot
	{
		[DataMember]
		public string HotspotId { get; set; }
		[DataMember]
		public string RtspUrl { get; set; }
		[DataMember]
		public string NCFFMpegCommandFormat { get; set; }
	}

	[DataContract]
	public class CardHolderLocationDetails
	{
		[DataMember]
		public int CardHolderId { get; set; }
		[DataMember]
		public string CardHolderName { get; set; }
		[DataMember]
		public string CardHolderPhoneNumber { get; set; }
		[DataMember]
		public string CardHolderEmailId { get; set; }
		[DataMember]
		public int CardholderCurrentLocationId { get; set; }
		[DataMember]
		public string CardholderCurrentLocationDescription { get; set; }
		[DataMember]
		public SafetyStatus SafetyStatus { get; set; }
		[DataMember]
		public string PhotoFileName { get; set; }
		/// <summary>
		/// The timestamp is kept as text, so ordering or comparing it needs parsing first.
		/// </summary>
		[DataMember]
		public string TimeStamp { get; set; }

	}
	
	/// <summary>
	/// Without DataContract, DataContractSerializer writes all twelve public properties and orders
	/// them alphabetically.
	/// </summary>
	public class EmergencyMessage
	{
		public string EmergencyId { get; set; }
		public int EnterpriseId { get; set; }
		public bool IsIcApprovalRequired { get; set; }
		public EmergencyStatus Status { get; set; }
		public int InitiatedBy { get; set; }
		public int BuildingId { get; set; }
		public int ApprovedBy { get; set; }
		public bool IsDrillMode { get; set; }
		public EmergencyType Type { get; set; }
		public string AdditionalInfo { get; set; }
		/// <summary>
		/// The last-update date is a string, like the other dates in this file, so its format is
		/// left to producer and consumer.
		/// </summary>
		public string LastUpdateDate { get; set; }
		public int EnableLiveUpdates { get; set; }
	}

	[DataContract]
	public class EmergencyTypeMessage
	{
		[DataMember]
		public EmergencyType EmergencyType { get; set; }
		[DataMember]
		public string Subject { get; set; }

		[DataMember]
		public string Body { get; set; }
	}

	[DataContract]
	public class EmergencyReportApproval
	{
		[DataMember]
		public string EmergencyReportId { get; set; }
		/// <summary>
		/// The approval result is a single bool, with no field saying who approved.
		/// </summary>
		[DataMember]
		public bool IsStatus { get; set; }


	}

	public class EmergencyReportInfo
	{
		public string TextMessage { get; set; }
		public Guid EmergencyID { get; set; }
		public string EmergencyImage { get; set; }
		public Guid EmergencyReportId { get; set; }
	}

	public class EmergencyReportInfoMessage
	{
		/// <summary>
		/// This report id is a string while EmergencyReportInfo uses a Guid, so code moving between
		/// the two must convert.
		/// </summary>
		public string EmergencyReportedID { get; set; }
		public Guid EmergencyID { get; set; }
	}


	[DataContract]
	public class AppDetails
	{
		[DataMember]
		public string BuildType { get; set; }
		[DataMember]
		public string BuildVersion { get; set; }
	}

	[DataContract]
	public class Beacon
	{

		[DataMember]
		public string HotSpotId { get; set; }
		[DataMember]
		public string Description { get; set; }
		/// <summary>
		/// The wire name "VObjectID" differs in case from BeaconConfiguration's "vObjectID". A
		/// serializer-level mapping between the two fails unless the case is handled.
		/// </summary>
		[DataMember]
		public int VObjectID { get; set; }
		[DataMember]
		public string BuildingNumber { get; set; }
		[DataMember]
		public string FloorDescription { get; set; }
		[DataMember]
		public string FloorNumber { get; set; }
		/// <summary>
		/// InstID is a string here but an int in AuthorizerScope, so joining the two needs a
		/// conversion.
		/// </summary>
		[DataMember]
		public string InstID { get; set; }
		[DataMember]
		public int FloorId { get; set; }
		[DataMember]
		public int BuildingId { get; set; }
		[DataMember]
		public string FloorLabel { get; set; }
		/// <summary>
		/// BeaconType is an int here but a string in BeaconConfiguration.
		/// </summary>
		[DataMember]
		public int BeaconType { get; set; }
	}

	[DataContract]
	public class BeaconConfiguration
	{
		[DataMember]
		public string FactoryID { get; set; }
		[DataMember]
		public int HotSpotsToMapID { get; set; }
		[DataMember]
		public string BeaconName { get; set; }
		[DataMember]
		public int vObjectID { get; set; }
		[DataMember]
		public int CompanyID { get; set; }
		[DataMember]
		public string BeaconType { get; set; }
		[DataMember]
		public string Status { get; set; }
	}

	[DataContract]
	public class BleLogData
	{
		/// <summary>
		/// String is the same type as string; every field here is free text, including the
		/// date-time.
		/// </summary>
		[DataMember]
		public String MethodName { get; set; }
		[DataMember]
		public String Message { get; set; }
		[DataMember]
		public String MessageDateTime { get; set; }
		[DataMember]
		public String EmailId { get; set; }
	}

}
