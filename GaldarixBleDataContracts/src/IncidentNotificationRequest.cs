	/*
	 * Data contract for an incident notice: an ID string, an enterprise ID, a description, a video
	 * URL and a list of email addresses. The list stays null until assigned.
	 */
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	namespace Galdarix.Ble.DataContracts
	{
		[DataContract]
		public class IncidentNotificationRequest
		{
			[DataMember]
			public string IncidentNotificationId { get; set; }

			[DataMember]
			public int EnterpriseId { get; set; }

			[DataMember]
			public List<string> EmailList { get; set; }

			[DataMember]
			public string IncidentDescription { get; set; }

			[DataMember]
			public string VideoUrl { get; set; }
		}
	}
