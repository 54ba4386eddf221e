/*
 * Response wrapping a single serialized list of AuthorizerScope items; the list stays null when
 * absent.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts.Response
{
    [DataContract]
    public class AuthorizerScopeResponse
    {
        [DataMember]
        public List<AuthorizerScope> AuthorizerScopeList { get; set; }
    }
}
