	/*
	 * Plain class carrying an old PIN and a new PIN as strings.
	 */
	namespace Galdarix.Ble.DataContracts.Request
	{
		public class ChangeMyBralatoMobileUserPinRequest
		{
			public string OldPin { get; set; }

			public string NewPin { get; set; }
		}
	}
