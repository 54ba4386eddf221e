/*
 * Lists deleted cards by two kinds of identifier, reference identifiers and provisioning
 * credential identifiers, each kept in its own list.
 */
using System.Collections.Generic;

namespace Galdarix.Ble.DataContracts.Request
{
    public class NfcCardDeleteRequest
    {
        public List<string> ReferenceIdentifiersDeletedCardDetails { get; set; }
        public List<string> ProvisioningCredentialIdentifiersDeletedCardDetails { get; set; }
    }
}
