/*
 * Biometric prompt callback that records each outcome in the FingerPrintInfo passed to its
 * constructor. Success counts only when the returned cipher finishes a fixed byte block without
 * error. Lockouts and rejected attempts mark the result unverified. The negative button switches
 * to PIN when the app is not in biometric mode. Apart from that object, the static
 * ApplicationStartup.ShowPINPopup flag is the only other state this class writes.
 */
namespace quabeRa.Helper.FingerPritnAuth
{
    using AndroidX.Biometric;
    using AndroidX.Core.Hardware.Fingerprint;
    using Javax.Crypto;
    using quabeRa.Fragments;
    using quabeRa.Model;
    using System;
    using Fragment = AndroidX.Fragment.App.Fragment;

    /// <summary>
    /// KP Authcallback class for biometric authentication
    /// </summary>
    /// <seealso cref="AndroidX.Biometric.BiometricPrompt.AuthenticationCallback" />
    public class KPAuthCallback : BiometricPrompt.AuthenticationCallback
    {
        /// <summary>
        /// The tag
        /// </summary>
        private static readonly string TAG = "KP:" + (typeof(KPAuthCallback).Name);
        /// <summary>
        /// The secret bytes
        /// </summary>
        private static readonly byte[] SECRET_BYTES = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };

        TapRdrWithPINFragment tapRdrWithPINFragment;
        Fragment fragment;
        private FingerPrintInfo fingerPrintInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="KPAuthCallback"/> class.
        /// </summary>
        public KPAuthCallback(FingerPrintInfo _fingerPrintInfo)
        {
            fingerPrintInfo = _fingerPrintInfo;
            tapRdrWithPINFragment = new TapRdrWithPINFragment();
        }

        /// <summary>
        /// Called when [authentication succeeded].
        /// </summary>
        /// <param name="result">The result.</param>
        public override void OnAuthenticationSucceeded(BiometricPrompt.AuthenticationResult result)
        {
                // IsVerified is set only after DoFinal on the authenticated cipher succeeds. A
                // null cipher leaves it unchanged. A padding, block-size or other error is logged
                // and also leaves it unchanged.
                if (result.CryptoObject.Cipher != null)
                {
                    try
                    {
                        result.CryptoObject.Cipher.DoFinal(SECRET_BYTES);
                        fingerPrintInfo.IsVerified = true;
                    }
                    catch (BadPaddingException bpe)
                    {
                        DroidUtilities.LogAnalytics("OnAuthenticationSucceeded", bpe.Message, LogType.Exception);
                        return;
                    }
                    catch (IllegalBlockSizeException bse)
                    {
                        DroidUtilities.LogAnalytics("OnAuthenticationSucceeded", bse.Message, LogType.Exception);
                        return;
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("OnAuthenticationSucceeded", ex.Message, LogType.Exception);
                        return;
                    }
                }
           
        }

        /// <summary>
        /// Called when [authentication error].
        /// </summary>
        /// <param name="errMsgId">The error MSG identifier.</param>
        /// <param name="errString">The error string.</param>
        public override void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
        {
            // ShowPINPopup is cleared on every error, so only the negative-button case below
            // leaves it true.
            ApplicationStartup.ShowPINPopup = false;
            string message = errString != null ? errString.ToString() : string.Empty;

            // A cancel returns with nothing recorded, so IsVerified keeps its earlier value.
            if (errMsgId == BiometricConstants.ErrorCanceled)
            {
                return;
            }

            // Temporary and permanent lockout both only mark the result unverified.
            if (errMsgId == BiometricConstants.ErrorLockout)
            {
                fingerPrintInfo.IsVerified = false;
            }

            if (errMsgId == BiometricConstants.ErrorLockoutPermanent)
            {
                fingerPrintInfo.IsVerified = false;
            }

            // The negative button falls back to PIN only outside app biometric mode. In biometric
            // mode it records nothing.
            if (errMsgId == BiometricConstants.ErrorNegativeButton && fingerPrintInfo.IsAppBiometricMode == false)
            {
                fingerPrintInfo.IsVerified = false;
                fingerPrintInfo.IsPIN = true;
                ApplicationStartup.ShowPINPopup = true;
            }
        }

        /// <summary>
        /// Called when [authentication failed].
        /// </summary>
        public override void OnAuthenticationFailed()
        {
            // A rejected attempt clears verification; the prompt can still accept a later attempt.
            fingerPrintInfo.IsVerified = false;
        }
    }
}
