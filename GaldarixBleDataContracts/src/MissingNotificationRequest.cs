/*
 * Serializable request listing integer message IDs and string incident IDs, plus a flag for
 * whether the caller is an authorizer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public class MissingNotificationRequest
    {
        /// <summary>
        /// Neither list is created here, so both stay null until assigned rather than starting
        /// empty.
        /// </summary>
        private List<int> _MessageId;
        private List<string> _IncidentIds;
        private bool _IsAuthorizer;
        [DataMember]
        public List<int> MessageId
        {
            get { return this._MessageId; }
            set { this._MessageId = value; }
        }
        [DataMember]
        public List<string> IncidentIds
        {
            get { return this._IncidentIds; }
            set { this._IncidentIds = value; }
        }
        [DataMember]
        public bool IsAuthorizer
        {
            get { return this._IsAuthorizer; }
            set { this._IsAuthorizer = value; }
        }
    }
}
