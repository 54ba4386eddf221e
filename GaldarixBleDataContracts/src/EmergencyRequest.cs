/*
 * Describes an emergency report as a data contract: Major, Minor and Rssi values, cardholder and
 * card details, enterprise and building IDs, status, type, device strings, an image string and the
 * Guid EcGuid, which is why System is imported. Every property but EntryLockoutCode is a
 * [DataMember], so the lockout code alone stays out of the serialized form.
 */
using System;
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts
	{
		[DataContract]
		public class EmergencyRequest
		{
			[DataMember]
			public ushort Major { get; set; }

			[DataMember]
			public ushort Minor { get; set; }

			[DataMember]
			public int Rssi { get; set; }

			[DataMember]
			public CardholderDetails CardholderDetails { get; set; }

			[DataMember]
			public CardDetails CardDetails { get; set; }

			[DataMember]
			public int TimezoneOffset { get; set; }

			/// <summary>
			/// Defaults to NONE for instances built with new. [IgnoreDataMember] on the property
			/// keeps this value out of serialized output, unlike in AlertRequest.
			/// </summary>
			private EntryLockoutCode _entryLockoutCode = Galdarix.Ble.DataContracts.EntryLockoutCode.NONE;
			[IgnoreDataMember]
			public EntryLockoutCode EntryLockoutCode 
			{ 
				get 
				{
					return _entryLockoutCode;
				}
				set
				{
					_entryLockoutCode = value;
				}
			}

			[DataMember]
			public string DeviceTime { get; set; }

			[DataMember]
			public int EnterpriseId { get; set; }

			[DataMember]
			public int BuildingId { get; set; }

			[DataMember]
			public string AdditionalInfo { get; set; }

			[DataMember]
			public bool IsDrillMode { get; set; }

			/// <summary>
			/// Status starts as Initiated, so a new request reports Initiated unless a caller sets
			/// another status.
			/// </summary>
			private EmergencyStatus _emergencyStatus = Galdarix.Ble.DataContracts.EmergencyStatus.Initiated;
			[DataMember]
			public EmergencyStatus EmergencyStatus 
			{ 
				get 
				{
					return _emergencyStatus;
				}
				set
				{
					_emergencyStatus = value;
				}
			}

			[DataMember]
			public Guid EcGuid{ get; set; }

			[DataMember]
			public string AppVersion { get; set; }

			[DataMember]
			public string PhoneModel { get; set; }

			[DataMember]
			public string OSVersion { get; set; }

			/// <summary>
			/// Type starts as EmergencyType.None until it is set.
			/// </summary>
			private EmergencyType _emergencyType = Galdarix.Ble.DataContracts.EmergencyType.None;
			[DataMember]
			public  EmergencyType EmergencyType 
			{
				get 
				{
					return _emergencyType;
				}
				set
				{
					_emergencyType = value;
				}
			}

			[DataMember]
			public string EmergencyImage { get; set; }
		}
	}
