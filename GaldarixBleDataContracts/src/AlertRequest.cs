	/*
	 * Carries an alert report as a data contract: the Major and Minor values, Rssi, cardholder and
	 * card details, timezone offset, cardholder ID, sequence number, lockout code and device
	 * strings. Every public property is a [DataMember], so all of them go through the serializer.
	 */
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts
	{
		[DataContract]
		public class AlertRequest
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

			[DataMember]
			public int CardholderID { get; set; }

			[DataMember]
			public short SequenceNumber { get; set; }

			/// <summary>
			/// The backing field starts at EntryLockoutCode.NONE, so an instance built with new
			/// reports NONE until a lockout code is set.
			/// </summary>
			private EntryLockoutCode _entryLockoutCode = Galdarix.Ble.DataContracts.EntryLockoutCode.NONE;

			[DataMember]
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
			public string AppVersion { get; set; }

			[DataMember]
			public string PhoneModel { get; set; }

			[DataMember]
			public string OSVersion { get; set; }
		}
	}
