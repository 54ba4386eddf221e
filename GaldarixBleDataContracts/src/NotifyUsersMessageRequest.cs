	/*
	 * Data contract for a user message: enterprise and building ID lists, Android and Apple flags,
	 * a notification type and the message text. The lists stay null and the flags false until set.
	 */
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts
	{
		[DataContract]
		public class NotifyUsersMessageRequest
		{
			[DataMember]
			public List<int> EnterpriseIds { get; set; }

			[DataMember]
			public List<int> BuildingIds { get; set; }

			[DataMember]
			public bool Android { get; set; }

			[DataMember]
			public bool Apple { get; set; }

			[DataMember]
			public UserNotificationType UserNotificationType { get; set; }

			[DataMember]
			public string Message { get; set; }
		}
	}
