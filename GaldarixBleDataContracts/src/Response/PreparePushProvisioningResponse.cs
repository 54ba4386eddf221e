/*
 * Unattributed response that returns provisioning credential identifiers as a list, plus a single
 * sharing-instance identifier and a single card-configuration identifier.
 */
using System.Collections.Generic;

namespace Galdarix.Ble.DataContracts.Response
{
    public class PreparePushProvisioningResponse
    {
        public List<string> ProvisioningCredentialIdentifierList { get; set; }
        public string SharingInstanceIdentifier { get; set; }
        public string CardConfigurationIdentifier { get; set; }
    }
}
