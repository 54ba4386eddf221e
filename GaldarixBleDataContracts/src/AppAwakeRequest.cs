	/*
	 * Data contract holding cardholder and card details. Both are serialized and stay null until
	 * assigned.
	 */
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts
	{
		[DataContract]
		public class AppAwakeRequest
		{
			[DataMember]
			public CardholderDetails CardholderDetails{ get; set; }

			[DataMember]
			public CardDetails CardDetails { get; set; }
		}
	}
