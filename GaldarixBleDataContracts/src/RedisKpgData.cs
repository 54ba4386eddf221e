/*
 * Plain class holding KpgKey, a HasValue flag, and a start and an end DateTime.
 */
using System;

	namespace Galdarix.Ble.DataContracts
	{
		public class RedisKpgData
		{
			public string KpgKey { get; set; }

			public bool HasValue { get; set; }

			public DateTime StartInterval { get; set; }

			public DateTime EndInterval { get; set; }
		}
	}
