	/*
	 * Plain class with no data contract attributes, carrying only a reader ID.
	 */
	namespace Galdarix.Ble.DataContracts
	{
		public class RabbitReaderUpdateMessage
		{
			public int ReaderId { get; set; }
		}
	}
