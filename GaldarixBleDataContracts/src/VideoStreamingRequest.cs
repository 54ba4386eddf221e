	/*
	 * Data contract carrying a single serialized company ID.
	 */
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts
	{
		[DataContract]
		public class VideoStreamingRequest
		{
			[DataMember]
			public int CompanyId { get; set; }
		}
	}
