/*
 * Plain class carrying a temporary PIN and a new PIN.
 */
namespace Galdarix.Ble.DataContracts.Request
{
		public class ValidateMKMUserTempPinRequest
		{
			public string TempPin { get; set; }

			public string NewPin { get; set; }
		}
	}
