/*
 * Data-contract enum naming the kinds of email body. With no explicit values, members are numbered
 * in declaration order from ForgotPinBodyContent as 0 to TemporaryDualPinBodyContent as 9, so
 * inserting a member shifts every later number.
 */
using System.Runtime.Serialization;

namespace Galdarix.Ble.DataContracts
{
    [DataContract]
    public enum EmailBodyContent
    {
        [EnumMember]
       
        ForgotPinBodyContent,

        [EnumMember]
        
        TemporaryPinBodyContent,
        
        [EnumMember]
        
        ResendTemporaryPinBodyContent,
        
        [EnumMember]
        
        WelcomeEmailBodyContent,
        
        [EnumMember]
        
        KpHelpEmailBodyContent,
        
        [EnumMember]
        
        KpHelpEmailRowBodyContent,
        
        [EnumMember]
        
        MkMobileUserTemporaryPinBodyContent,

        [EnumMember]

        MkMobileUserResendTemporaryPinBodyContent,

        [EnumMember]

        MkMobileUserForgotPinBodyContent,

        /// <summary>
        /// Being the last member (9), new members can follow it without changing the earlier
        /// numbers.
        /// </summary>
        [EnumMember]
        TemporaryDualPinBodyContent
    }
}
