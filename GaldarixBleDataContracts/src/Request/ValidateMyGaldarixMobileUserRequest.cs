	/*
	 * Data contract with an email and a mobile number. DataContractAttribute and
	 * DataMemberAttribute are the full names of [DataContract] and [DataMember].
	 */
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts.Request
	{
		[DataContractAttribute]
		public class ValidateMyGaldarixMobileUserRequest
		{
			[DataMemberAttribute]
			public string EmailId { get; set; }

			[DataMemberAttribute]
			public string MobileNumber { get; set; }

		}
	}
