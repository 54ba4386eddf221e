	/*
	 * Plain class without data contract attributes, holding a person's first and last name plus
	 * reader and card identifiers.
	 */
	namespace Galdarix.Ble.DataContracts.Request
	{
		public class UnlatchDoorRequest
		{
			public string FirstName { get; set; }
			public string LastName { get; set; }
			public int ReaderId { get; set; }
			public string ReaderDesignator { get; set; }
			public string ExternalNumber { get; set; }
			public int CardId { get; set; }
		}
	}
