	/*
	 * Data contract carrying an enterprise ID and a building ID. Both are serialized and are zero
	 * unless set.
	 */
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts
	{
		[DataContract]
		public class EmergencyDocsRequest
		{
			[DataMember]
			public int EnterpriseId { get; set; }

			[DataMember]
			public int BuildingId { get; set; }
		}
	}
