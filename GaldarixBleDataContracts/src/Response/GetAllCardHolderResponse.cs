/*
 * Returns cardholder entries plus a separate list of int card IDs; nothing here keeps the two
 * aligned.
 */
using System.Collections.Generic;

namespace Galdarix.Ble.DataContracts.Response
{
    public class GetAllCardHolderResponse
    {

        public List<GetAllCardHolder> CardHolderList { get; set; }

        public List<int> CardIdList { get; set; }

    }
}
