using System;

namespace alraVo.Common
{
    using Galdarix.Ble.DataContracts;
    /// <summary>
    /// BLE Object used to pass custom data to GATT 
    /// </summary>
    public class GATTTypeDataConfig
    {
        /// <summary>
        /// Define the type of the BLE GATT (GATT Block detail --> supported type --> Then refer Ble type data byte arrays )
        /// </summary>
        public GATTTypes GATTType {get;set;}
        /// <summary>
        /// Custom data based on GATT Block type. 
        /// </summary>
        public byte [] Data {get;set;}
    }

    /// <summary>
    /// BLE Object used to pass encrypted data to GATT 
    /// </summary>
    public class MSTypeData
    {
        /// <summary>
        /// Define the type of the BLE GATT (GATT Block detail --> supported type --> Then refer Ble type data byte arrays )
        /// </summary>
        public MSTypes MSType { get; set; }
        /// <summary>
        /// Custom data based on GATT Block type. 
        /// </summary>
        public byte[] Data { get; set; }
    }
    

    /// <summary>
    /// Same shape as GATTTypeDataConfig: a GATT type tag paired with its raw bytes.
    /// </summary>
    public class GATTTypeData
    {
        public GATTTypes GATTType { get; set; }
        /// <summary>
        /// The byte layout depends on GATTType. Nothing here checks length or null, and the array
        /// is held by reference, not copied.
        /// </summary>
        public byte[] Data { get; set; }
    }
}
