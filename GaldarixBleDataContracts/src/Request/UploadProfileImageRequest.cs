	/*
	 * Data contract carrying a first and last name, a building number string, and the profile
	 * image, which is also held as a string.
	 */
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts.Request
	{
		[DataContract]
		public class UploadProfileImageRequest
		{
			[DataMember]
			public string FirstName { get; set; }

			[DataMember]
			public string LastName { get; set; }

			[DataMember]
			public string BuildingNumber { get; set; }

			[DataMember]
			public string ProfileImage { get; set; }
		}
	}
