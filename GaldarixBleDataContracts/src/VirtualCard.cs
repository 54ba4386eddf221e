/*
 * Plain class, without data-contract attributes, describing a card by its ids, external number, an
 * int flag, and effective and expire dates.
 */
using System;
using Galdarix.Ble.DataContracts;

namespace Galdarix.Ble.DataContracts
{
    public class VirtualCard
    {
        public int CardId { get; set; }
        public string ExternalNumber { get; set; }
        public int Flag { get; set; }
        public int CardFormatId { get; set; }
        /// <summary>
        /// Both dates default to DateTime.MinValue until set.
        /// </summary>
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }
    }
}
