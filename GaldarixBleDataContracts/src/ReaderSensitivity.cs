	/*
	 * Data contract pairing a reader ID with a short sensitivity value.
	 */
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts
	{
		[DataContract]
		public class ReaderSensitivity
		{
			[DataMember]
			public int ReaderId { get; set; }

			[DataMember]
			public short Sensitivity { get; set; }
		}
	}
