/*
 * Fingerprint callback for the compat fingerprint manager that records results and user-facing
 * messages in the FingerPrintInfo it was given. A cipher that finishes a fixed byte block sets it
 * verified and clears the message. Lockouts, rejected reads and help events set it unverified,
 * with the platform text where one is given. Unlike the biometric prompt callback, it has no PIN
 * fallback and stores error text instead.
 */
namespace quabeRa.Helper.FingerPritnAuth
{
    using AndroidX.Biometric;
    using AndroidX.Core.Hardware.Fingerprint;
    using Javax.Crypto;
    using quabeRa.Model;
    using System;

    /// <summary>
    /// Depricated KPAuthCallbackLessThanP class for fingerprint authentication for older android devices less then 28
    /// </summary>
    /// <seealso cref="AndroidX.Core.Hardware.Fingerprint.FingerprintManagerCompat.AuthenticationCallback" />
    public class KPAuthCallbackLessThanP : FingerprintManagerCompat.AuthenticationCallback
    {
        /// <summary>
        /// The tag
        /// </summary>
        private static readonly string TAG = "KP:" + (typeof(KPAuthCallback).Name);
        /// <summary>
        /// The secret bytes
        /// </summary>
        private static readonly byte[] SECRET_BYTES = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        /// <summary>
        /// Object supplied by the caller; every callback that records a result writes it here.
        /// </summary>
        private FingerPrintInfo fingerPrintInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="KPAuthCallbackLessThanP"/> class.
        /// </summary>
        public KPAuthCallbackLessThanP(FingerPrintInfo _fingerPrintInfo)
        {
            this.fingerPrintInfo = _fingerPrintInfo;
        }

        /// <summary>
        /// Called when [authentication succeeded].
        /// </summary>
        /// <param name="result">The result.</param>
        public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
        {
            if (result.CryptoObject.Cipher != null)
            {
                try
                {
                    // The result is marked verified and the message cleared only if DoFinal
                    // completes. Exceptions are logged and leave both fields as they were.
                    result.CryptoObject.Cipher.DoFinal(SECRET_BYTES);
                    fingerPrintInfo.IsVerified = true;
                    fingerPrintInfo.ErrorMessage = string.Empty;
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

        public override void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
        {
            string message = errString != null ? errString.ToString() : string.Empty;
            // Error codes are compared against BiometricConstants values. A cancel returns without
            // touching the stored state.
            if (errMsgId == BiometricConstants.ErrorCanceled)
            {
                return;
            }

            if (errMsgId == BiometricConstants.ErrorLockout)
            {
                fingerPrintInfo.ErrorMessage = message;

                fingerPrintInfo.IsVerified = false;
            }

            if (errMsgId == BiometricConstants.ErrorLockoutPermanent)
            {
                // Permanent lockout appends a PIN hint to the platform message. For example, "Too
                // many attempts." becomes "Too many attempts. Please Use PIN".
                fingerPrintInfo.ErrorMessage = message + " Please Use PIN";

                fingerPrintInfo.IsVerified = false;
            }
        }

        public override void OnAuthenticationFailed()
        {
            // A rejected finger clears any earlier message, so old lockout or help text does not
            // linger.
            fingerPrintInfo.ErrorMessage = string.Empty;
            fingerPrintInfo.IsVerified = false;
        }

        public override void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString)
        {
            // Help text from the platform replaces the message and marks the result unverified
            // until a later success.
            fingerPrintInfo.ErrorMessage = helpString.ToString();
            fingerPrintInfo.IsVerified = false;
        }
    }
}
