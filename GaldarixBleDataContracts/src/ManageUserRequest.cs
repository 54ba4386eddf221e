	/*
	 * Data contract pairing a cardholder ID with a UserOperation value. Both are serialized.
	 */
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts
	{
		[DataContract]
		public class ManageUserRequest
		{
			[DataMember]
			public int CardholderId { get; set; }

			[DataMember]
			public UserOperation Operation { get; set; }
		}
	}
