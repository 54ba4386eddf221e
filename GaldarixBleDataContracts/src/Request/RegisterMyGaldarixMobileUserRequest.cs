	/*
	 * Data contract for registering a mobile user: email, temporary and new PIN, user type, phone
	 * number, device model, build ID, manufacturer, OS and carrier, app and web API versions,
	 * device registration ID, and an IsAppStoreBuild flag. Every property is a [DataMember]. The
	 * strings stay null and the flag false until set.
	 */
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts.Request
	{
		[DataContract]
		public class RegisterMyGaldarixMobileUserRequest
		{
			[DataMember]
			public string EmailId { get; set; }

			[DataMember]
			public string TemporaryPin { get; set; }

			[DataMember]
			public string NewPin { get; set; }

			[DataMember]
			public string UserType { get; set; }

			[DataMember]
			public string MobileNumber { get; set; }

			[DataMember]
			public string DeviceModel { get; set; }

			[DataMember]
			public string DeviceBuildId { get; set; }

			[DataMember]
			public string DeviceManufacturer { get; set; }

			[DataMember]
			public string AppVersion { get; set; }

			[DataMember]
			public string WebApiVersion { get; set; }

			[DataMember]
			public string DeviceRegistrationID { get; set; }

			[DataMember]
			public string DeviceOS { get; set; }

			[DataMember]
			public string MobileCarrier { get; set; }

			[DataMember]
			public bool IsAppStoreBuild { get; set; }
		}
	}
