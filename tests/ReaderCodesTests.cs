using System;
using System.Linq;
using System.Security.Cryptography;
using alraVo.Common;
using Galdarix.Ble.DataContracts;
using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// The codes the app sends to the readers: the legacy credential frame and the TLVs.
    /// </summary>
    public class ReaderCodesTests
    {
        private const string VirtualCard = "0a1b2c3d-4e5f-6071-8293-a4b5c6d7e8f9";
        private const string BleKey = "00112233-4455-6677-8899-aabbccddeeff";

        /// <summary>
        /// What a reader does with a legacy frame: rebuilds the key from the time bytes and
        /// decrypts the first block.
        /// </summary>
        private static byte[] ReaderDecrypt(byte[] frame, byte[] timeBytes)
        {
            var key = CardEncryption.ConvertKeyGuidToByteArray(BleKey);
            for (int i = 0; i < 4; i++)
            {
                key[12 + i] ^= timeBytes[i];
            }
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                return aes.DecryptEcb(frame.Take(16).ToArray(), PaddingMode.None);
            }
        }

        [Fact]
        public void LegacyFrameCarriesTheCardUnderTheDailyKey()
        {
            var time = CardEncryption.GetTimeByte(false);
            var frame = CardEncryption.GetGattCharacteristicData(time, VirtualCard, BleKey, -45, DoorAction.DoorCredential, EntryLockoutCode.NONE, 0, true, false);

            Assert.Equal(20, frame.Length);
            var card = ReaderDecrypt(frame, time);
            // The card's hex groups of eight come back as little-endian words, last group first.
            Assert.Equal(new byte[] { 0xf9, 0xe8, 0xd7, 0xc6 }, card.Take(4).ToArray());
            Assert.Equal(new byte[] { 0x3d, 0x2c, 0x1b, 0x0a }, card.Skip(12).ToArray());
            Assert.Equal(new[] { time[1], time[0] }, frame.Skip(16).Take(2).ToArray());
            Assert.Equal(5, frame[18]);
            Assert.Equal(unchecked((byte)-45), frame[19]);
        }

        [Fact]
        public void LegacyFrameActionsAndVirtualKeyPattern()
        {
            var time = CardEncryption.GetTimeByte(true);
            var open = CardEncryption.GetGattCharacteristicData(time, VirtualCard, BleKey, -45, DoorAction.DoorCredential, EntryLockoutCode.NONE, 0, false, true);
            var lockout = CardEncryption.GetGattCharacteristicData(time, VirtualCard, BleKey, -45, DoorAction.Alert, EntryLockoutCode.FullLockout, 2, false, true);
            var elevator = CardEncryption.GetGattCharacteristicData(time, VirtualCard, BleKey, -45, DoorAction.HandsFreeElevator, EntryLockoutCode.NONE, 0, false, true, 3);

            Assert.Equal(1, open[18]);
            Assert.Equal(4 | 16, lockout[18]);
            Assert.Equal(6, elevator[18]);
            Assert.Equal(3 + 16, elevator[19]);
            // With the virtual key, the block is the two random time bytes repeated.
            var block = ReaderDecrypt(open, time);
            Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(new[] { time[0], time[1] }, block.Skip(2 * i).Take(2).ToArray()));
        }

        [Fact]
        public void AReaderSignatureWhoseRStartsWithAZeroByteIsRebuiltAsValidDer()
        {
            var data = new byte[] { 1, 2, 3 };
            using (var reader = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                byte[] signature;
                do
                {
                    signature = reader.SignData(data, HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation);
                }
                while (signature[0] != 0 || signature[1] < 0x80);
                var der = quabeRa.Helper.TLVHelper.AddASNHeaderInSignature(signature);
                Assert.True(reader.VerifyData(data, der, HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence));
            }
        }

        [Fact]
        public void LegacyFrameRefusesAnRssiOutOfRange()
        {
            var time = CardEncryption.GetTimeByte(false);
            Assert.Throws<OverflowException>(() => CardEncryption.GetGattCharacteristicData(time, VirtualCard, BleKey, 200, DoorAction.Presence, EntryLockoutCode.NONE, 0, false, false));
        }

        [Fact]
        public void TlvRoundTripKeepsListedTagsAndZeroesOthers()
        {
            var nonce = new byte[] { 1, 2, 3, 4 };
            var signature = new byte[] { 9, 8, 7 };
            var unlisted = new byte[] { 5, 5 };
            var data = TLVDataHelper.GetTLV(GATTTypes.MyRed_Nonce, nonce)
                .Concat(TLVDataHelper.GetTLV(GATTTypes.ECDHEError, unlisted))
                .Concat(TLVDataHelper.GetTLV(GATTTypes.SIGNATURE, signature)).ToArray();

            var values = TLVDataHelper.GetValues(data);

            Assert.Equal(new[] { GATTTypes.MyRed_Nonce, GATTTypes.ECDHEError, GATTTypes.SIGNATURE }, values.Select(x => x.GATTType));
            Assert.Equal(nonce, values[0].Data);
            Assert.Equal(new byte[2], values[1].Data);
            Assert.Equal(signature, values[2].Data);
        }

        [Fact]
        public void CredentialTlvCarriesItsBitLengthAndManufacturer()
        {
            var credential = TLVDataHelper.CreateMSTypeTLVData(new byte[] { 0xAA, 0xBB }, 26, "123456");

            Assert.Equal((byte)(MSTypes.ManufacturerSpecificDataApple | MSTypes.ManufacturerSpecificDataFixedFirstBitNumber), credential[0]);
            Assert.Equal(new byte[] { 3, 0x12, 0x34, 0x56 }, credential.Skip(1).Take(4).ToArray());
            Assert.Equal(new byte[] { (byte)MSTypes.WIRE, 4, 0, 26, 0xAA, 0xBB }, credential.Skip(5).ToArray());
        }

        [Fact]
        public void TlvParsingFailsOnATruncatedValue()
        {
            var truncated = new byte[] { (byte)GATTTypes.MyRed_Nonce, 10, 1, 2 };
            Assert.Throws<ArgumentException>(() => TLVDataHelper.GetValues(truncated));
        }

        [Fact]
        public void AdvertisementGivesTheReaderItsFlagsAndService()
        {
            var uuid = Guid.Parse("41fb60a1-d4d0-4ae9-8cbb-b62b5ae81810");
            var advertisement = new byte[] { 0x02, 0x01, 0x06, 0x11, 0x07 }
                .Concat(uuid.ToByteArray(true).Reverse())
                .Concat(new byte[] { 0x0F, 0xFF, 0xFF, 0xFF, 0x05, 0x04, 0x65, 0x00, 0x00, 0x00, 0x04, 0x01, 0xC5, 0x06, 0x01, 0x05 }).ToArray();

            var record = Utilities.ScanData(advertisement);

            Assert.Equal(101, record.ReaderId);
            Assert.Equal(uuid.ToString(), record.ServiceUUID);
            Assert.Equal(-59, record.TxPower);
            Assert.True(record.EPAckFlag);
            Assert.False(record.REXFlag);
            Assert.True(record.DPSFlag);
            Assert.Equal(0, Utilities.ScanData(new byte[] { 0x02, 0x01, 0x06 }).ReaderId);
            Assert.Null(Utilities.ScanData(new byte[] { 0x09, 0xFF, 0xFF, 0xFF, 0x05, 0x04, 0x65 }));
        }
    }
}
