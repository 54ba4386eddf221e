using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Java.IO;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using alraVo.Common;
using Newtonsoft.Json;
using PerpetualEngine.Storage;
using CardDetail = quabeRa.Model.CardDetail;
using EncryptionGuid = quabeRa.Model.EncryptionGuid;

namespace quabeRa.Helper
{
    public class DataPKOCHelper
    {
        #region PKOC data - encrypt and save
        /// <summary>
        /// Encrypt and save PKOC data
        /// </summary>
        /// <param name="apiResponse"></param>
        public static void savePKOCData(ServiceResponse<AuthorizedReadersResponse> apiResponse)
        {
            // Any exception is logged with its message only, and entries written before the
            // failure stay stored.
            try
            {
                // Card detail
                if (apiResponse?.Data?.CardDetails != null)
                {
                    // Written only when the response has a single CardDetails; otherwise the
                    // earlier stored CardDetails entry is kept, unlike the two lists below, which
                    // are overwritten on every call.
                    var cardDetailBorrower_later = new CardDetail
                    {
                        CardFormatID = apiResponse.Data.CardDetails.CardFormatID,
                        CardID = apiResponse.Data.CardDetails.CardID,
                        CardNumber = apiResponse.Data.CardDetails.CardNumber,
                        CityCode = apiResponse.Data.CardDetails.CityCode,
                        ExternalNumber = apiResponse.Data.CardDetails.ExternalNumber,
                        OfflineCode = apiResponse.Data.CardDetails.OfflineCode,
                        VirtualCard = apiResponse.Data.CardDetails.VirtualCard,
                        Bits = apiResponse.Data.CardDetails.BitCount
                    };

                    // Save data
                    SimpleStorage.EditGroup("MkMobileStorage").Put("CardDetails", cardDetailBorrower_later);
                }

                // Card detail list
                var cardDetails = new List<CardDetail>();
                // The list is stored even when empty, so a response with no CardDetailsList, or an
                // empty one, clears the cards stored earlier.
                if (apiResponse?.Data?.CardDetailsList != null)
                {
                    if (apiResponse.Data?.CardDetailsList.Count > 0)
                    {
                        foreach (CardDetails card in apiResponse.Data.CardDetailsList)
                        {
                            var cardDetailItem = new CardDetail
                            {
                                CardFormatID = card.CardFormatID,
                                CardID = card.CardID,
                                CardNumber = card.CardNumber,
                                CityCode = card.CityCode,
                                ExternalNumber = card.ExternalNumber,
                                OfflineCode = card.OfflineCode,
                                VirtualCard = card.VirtualCard,
                                Bits = card.BitCount,
                                SourceGuid = card.SourceGuid
                            };

                            cardDetails.Add(cardDetailItem);
                        }
                    }
                }

                // Save data
                SimpleStorage.EditGroup("MkMobileStorage").Put("CardDetailsList", cardDetails);

                // EncryptionGuid list
                var encryptionGuidList_later = new List<EncryptionGuid>();
                // As with the card list, an absent or empty EncryptionGuidList stores an empty
                // list that replaces the earlier one.
                if (apiResponse?.Data?.EncryptionGuidList != null)
                {
                    if (apiResponse.Data?.EncryptionGuidList?.Count > 0)
                    {
                        foreach (Galdarix.Ble.DataContracts.EncryptionGuid encryptionGuid in apiResponse.Data
                            .EncryptionGuidList)
                        {
                            var encryptionGuidItem = new EncryptionGuid
                            {
                                Enterpriseid = encryptionGuid.Enterpriseid,
                                ObfuscatedGuid = encryptionGuid.ObfuscatedGuid,
                                SourceGuid = encryptionGuid.SourceGuid
                            };

                            encryptionGuidList_later.Add(encryptionGuidItem);
                        }
                    }
                }

                // Save data
                SimpleStorage.EditGroup("MkMobileStorage").Put("EncryptionGuidList", encryptionGuidList_later);

                // for updating memory and nonce
                DroidUtilities.InitializePKOCData(Application.Context);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("DataPKOCHelper: savePKOCData", ex.Message,
                    Model.LogType.Exception);
            }
        }
        #endregion

        #region Create Request
        /// <summary>
        /// Create Request data for report
        /// </summary>
        public static ReportableRequest CreateRequest(EntryLockoutCode entryLockoutCode, BleReaderDetails readerObj)
        {
            // Returns null when building fails, for example when readerObj is null, so callers
            // must check the result. A Major or Minor of 0 in DroidBleService is sent as 1.
            ReportableRequest request = null;
            try
            {
                // The UTC offset in minutes with its sign flipped: UTC+2 gives 120 and is sent as
                // -120, UTC-5 gives -300 and is sent as 300. The cast drops fractional minutes
                // before the negation.
                var timezoneOffset = (int)TimeZoneInfo.Local
                                         .GetUtcOffset(DateTime.UtcNow).TotalMinutes * (-1);

                var deviceInfo = DroidUtilities.GetDeviceInfo();

                // Reads the list saved by savePKOCData, passing an empty list as the default. The
                // cardholder fields below are read from the same group with empty or 0 defaults.
                var cardDetailsList = SimpleStorage.EditGroup("MkMobileStorage")
                    .Get("CardDetailsList", new List<CardDetail>());

                // Read card connected to Low level card = 53
                var cardDetail = cardDetailsList?.FindAll(x => x.CardFormatID == 53)?.FirstOrDefault();

                // With no stored card of format 53, the card fields fall back to empty or 0 values.
                request = new ReportableRequest
                {
                    OSVersion = deviceInfo.BuildId,
                    PhoneModel = deviceInfo.Model,
                    AppVersion = deviceInfo.AppVersion,
                    DeviceTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    EntryLockoutCode = entryLockoutCode,
                    TimezoneOffset = timezoneOffset,
                    CardDetails = new Galdarix.Ble.DataContracts.CardDetails
                    {
                        ExternalNumber = cardDetail?.ExternalNumber,
                        CardID = cardDetail?.CardID,
                        VirtualCard = cardDetail?.VirtualCard,
                        CardFormatID = cardDetail?.CardFormatID ?? 0,
                        CardNumber = cardDetail?.CardNumber ?? 0,
                        CityCode = cardDetail?.CityCode ?? 0,
                        OfflineCode = cardDetail?.OfflineCode ?? 0
                    },
                    CardholderDetails = new CardholderDetails
                    {
                        EmailId = SimpleStorage.EditGroup("MkMobileStorage").Get("EmailId", string.Empty),
                        CardholderInstId = SimpleStorage.EditGroup("MkMobileStorage").Get("InstId", 0),
                        FirstName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserFirstName", string.Empty),
                        LastName = SimpleStorage.EditGroup("MkMobileStorage").Get("UserLastName", string.Empty)
                    },
                    Rssi = readerObj.CurrentRssi,
                    CommunityNumber = SimpleStorage.EditGroup("MkMobileStorage").Get("BuildingNumber", string.Empty),
                    ReaderDesignator = readerObj.ReaderDesignator,
                    LockSerial = readerObj.LockType,
                    ReaderInstId = readerObj.OwnerInstID,
                    Major = (DroidBleService.Major == 0 ? (ushort)1 : DroidBleService.Major),
                    Minor = (DroidBleService.Minor == 0 ? (ushort)1 : DroidBleService.Minor)
                };
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("KPBLEPKOCGattCallback: createRequest",
                    ex.Message, Model.LogType.Exception);
            }

            return request;
        }
        #endregion

        #region Hash Calculation - to PKOCGatt
        /// <summary>
        /// NonceB = 4 random bytes + sourceGuid(10 bytes) 
        /// The compute hash value = NonceB + ObfuscatedGuid(byte format)
        ///
        /// message = B-Nonce + Obfuscated Guid (GUID bytes - best with 14 bytes)
        /// ObfuscationGuid: uses byte format. 
        /// GUID stored in Cloud is in the range: 00000000-0000-0000-0000-000000000000
        /// Convert GUID type in byte like the example:
        ///     Guid stored in Cloud response: 00010203-0405-0607-0809-0a0b0c0d0e0f
        ///     After decoding, this Guid must be: 03020100-0504-0706-0809-0a0b0c0d0e0f
        /// </summary>
        /// <param name="sourceGuidDetails">Nonce B = 4 random bytes + sourceGuid details</param>
        /// <param name="tempNonce">Nonce that we generate (4bytes)</param>
        /// <returns>Byte value of key that related with server - which has source guid</returns>
        public static byte[] ByteArrayToCreateComputeHash(byte[] sourceGuidDetails, byte[] tempNonce)
        {
            // A null input returns null after logging. A non-null input must hold at least 16
            // bytes, because the copies below read offsets 0 to 15 and throw otherwise.
            if (sourceGuidDetails == null)
            {
                DroidUtilities.LogAnalytics($"DataPKOCHelper : CreateComputedHash",
                    $"return because sourceGuidDetails is null", Model.LogType.Info);

                return null;
            }

            byte[] sourceGuidArray = sourceGuidDetails;

            byte[] data1 = new byte[4];
            byte[] data2 = new byte[2];
            byte[] data3 = new byte[2];
            byte[] data4 = new byte[8];

            // Splits the bytes into the four GUID fields of 4, 2, 2 and 8 bytes and reverses the
            // first three, so that 00 01 02 03 04 05 06 07 becomes 03 02 01 00 05 04 07 06.
            Array.Copy(sourceGuidArray, 0, data1, 0, 4);
            Array.Copy(sourceGuidArray, 4, data2, 0, 2);
            Array.Copy(sourceGuidArray, 6, data3, 0, 2);
            Array.Copy(sourceGuidArray, 8, data4, 0, 8);

            data1 = data1.Reverse().ToArray();
            data2 = data2.Reverse().ToArray();
            data3 = data3.Reverse().ToArray();

            byte[] bguid = new byte[16] { data1[0], data1[1], data1[2], data1[3], data2[0], data2[1], data3[0], data3[1], data4[0], data4[1], data4[2], data4[3], data4[4], data4[5], data4[6], data4[7] };

            // This reordered copy is only logged; the lookup below uses guid1, the hex of the
            // input bytes in their given order.
            var guid0 = CommonHelper.ByteArrayToHexString(bguid);
            DroidUtilities.LogAnalytics("DataPKOCHelper : CreateComputedHash - bguid", guid0, Model.LogType.Info);

            var guid1 = CommonHelper.ByteArrayToHexString(sourceGuidDetails);
            DroidUtilities.LogAnalytics("DataPKOCHelper : CreateComputedHash - guid1", guid1, Model.LogType.Info);
            if (DroidBleService.EncryptionGuidList != null && DroidBleService.EncryptionGuidList.Count > 0)
            {
                foreach (var encryptionGuid in DroidBleService.EncryptionGuidList)
                {
                    DroidUtilities.LogAnalytics("DataPKOCHelper : CreateComputedHash - SourceGuid",
                        $"{encryptionGuid.SourceGuid}", Model.LogType.Info);
                }
            }

            DroidUtilities.LogAnalytics("DataPKOCHelper : CreateComputedHash - Count",
                $"{DroidBleService.EncryptionGuidList?.Count}", Model.LogType.Info);
            // Takes the first entry whose SourceGuid, with dashes removed and case ignored, equals
            // guid1. Each SourceGuid must be non-null, since Replace is called on it; a null list
            // or no match gives null.
            var obfuscationGUIDStr =
                DroidBleService.EncryptionGuidList?.Find(x =>
                    x.SourceGuid.Replace("-", string.Empty).Equals(guid1, StringComparison.OrdinalIgnoreCase))?.ObfuscatedGuid;

            if (string.IsNullOrWhiteSpace(obfuscationGUIDStr))
            {
                DroidUtilities.LogAnalytics($"DataPKOCHelper : CreateComputedHash",
                    $"return because obfuscationGUIDStr is null", Model.LogType.Info);

                return null;
            }
            else
            {
                DroidUtilities.LogAnalytics("DataPKOCHelper : CreateComputedHash - obfuscationGUIDStr",
                    "found", Model.LogType.Info);
            }

            // new Guid throws FormatException for text that is not a GUID, and nothing here
            // catches it. ToByteArray stores the first three fields little-endian, so the reversal
            // below restores written order: 00010203-0405-0607-0809-0a0b0c0d0e0f ends as bytes 00
            // 01 02 through 0F.
            Guid obfuscationGuid = new Guid(obfuscationGUIDStr);
            var encryptionGuidBytes = obfuscationGuid.ToByteArray();

            data1 = new byte[4];
            data2 = new byte[2];
            data3 = new byte[2];
            data4 = new byte[8];

            Array.Copy(encryptionGuidBytes, 0, data1, 0, 4);
            Array.Copy(encryptionGuidBytes, 4, data2, 0, 2);
            Array.Copy(encryptionGuidBytes, 6, data3, 0, 2);
            Array.Copy(encryptionGuidBytes, 8, data4, 0, 8);

            data1 = data1.Reverse().ToArray();
            data2 = data2.Reverse().ToArray();
            data3 = data3.Reverse().ToArray();

            bguid = new byte[16] { data1[0], data1[1], data1[2], data1[3], data2[0], data2[1], data3[0], data3[1], data4[0], data4[1], data4[2], data4[3], data4[4], data4[5], data4[6], data4[7] };

            // tempNonce must be non-null. With a 4-byte nonce the result is 20 bytes, nonce first
            // and then the 16 GUID bytes; no hash is computed here.
            var arrayToBeHashed = tempNonce.Concat(bguid).ToArray();

            return arrayToBeHashed;
        }
        #endregion

        #region cardDetail Transformation
        /// <summary>
        /// Splits the card number into HighCard3, HighCard2, HighCard and LowCard, plus Bits,
        /// writing them into the given object and returning that same object. Any exception, such
        /// as a null cardDetail, returns null instead.
        /// </summary>
        public static CardDetail CardDetailTransformation(CardDetail cardDetail)
        {
            try
            {
                // For example, CityCode 12, OfflineCode 3, CardNumber 4567 and Bits 26 with a
                // nonzero CardFormatID give 12-3-4567:26. Bits is appended only when both it and
                // CardFormatID are nonzero.
                var cardNumber = $"{(ulong)cardDetail.CityCode}-{(ulong)cardDetail.OfflineCode}-{(ulong)cardDetail.CardNumber}";
                if (cardDetail.CardFormatID != 0 && cardDetail.Bits != 0)
                    cardNumber += $":{cardDetail.Bits}";

                var segments = cardNumber.Split('-');

                // With non-negative Bits the string has three dash-separated parts, so one 0 is
                // prepended: 0, 12, 3, 4567:26. HighCard3 then gets 0, HighCard2 the CityCode and
                // HighCard the OfflineCode.
                while (segments.Length < 4)
                    segments = new[] { "0" }.Concat(segments).ToArray();

                // A failed parse leaves 0, as does text above uint.MaxValue. Values above
                // Int32.MaxValue are reinterpreted as signed 32-bit: 4294967295 becomes -1 and
                // 3000000000 becomes -1294967296.
                uint.TryParse(segments[0], out var convertSegmentToInt);

                // highcard3number
                if (convertSegmentToInt > Int32.MaxValue)
                    cardDetail.HighCard3 = (int)(((ulong)convertSegmentToInt) - 4294967296);
                else
                    cardDetail.HighCard3 = (int)convertSegmentToInt;

                uint.TryParse(segments[1], out convertSegmentToInt);

                // highcard2number
                if (convertSegmentToInt > Int32.MaxValue)
                    cardDetail.HighCard2 = (int)(((ulong)convertSegmentToInt) - 4294967296);
                else
                    cardDetail.HighCard2 = (int)convertSegmentToInt;

                uint.TryParse(segments[2], out convertSegmentToInt);

                // highcardnumber
                if (convertSegmentToInt > Int32.MaxValue)
                    cardDetail.HighCard = (int)(((ulong)convertSegmentToInt) - 4294967296);
                else
                    cardDetail.HighCard = (int)convertSegmentToInt;

                // The last part holds the low card number and, after a colon, the bit count, which
                // is parsed back into Bits. Without a colon, Bits keeps its earlier value; a
                // failed ulong parse gives LowCard 0.
                var lowCardInfo = segments[3].Split(':');
                var sucess = ulong.TryParse(lowCardInfo[0], out var lowCard);

                if (lowCard > Int32.MaxValue)
                    cardDetail.LowCard = (int)(lowCard - 4294967296);
                else
                    cardDetail.LowCard = (int)lowCard;

                if (lowCardInfo.Length == 2)
                    cardDetail.Bits = Convert.ToInt32(lowCardInfo[1]);

                return cardDetail;
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
