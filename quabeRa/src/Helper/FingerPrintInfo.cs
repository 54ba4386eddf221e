using System;
using Android.App;
using Android.Security.Keystore;
using AndroidX.Biometric;
using AndroidX.Core.Content;
using AndroidX.Core.Hardware.Fingerprint;
using AndroidX.Fragment.App;
using Javax.Crypto;
using quabeRa.Base;
using quabeRa.Helper.FingerPritnAuth;
using quabeRa.Model;

namespace quabeRa.Helper
{
    /// <summary>
    /// Asks for the user's fingerprint: BiometricPrompt on Android P and later,
    /// FingerprintManagerCompat before. The authentication callbacks (FingerPritnAuth) write the
    /// outcome into IsVerified, ErrorMessage and IsPIN; setting IsVerified raises
    /// OnFingerPrintStatus and setting IsPIN raises OnShowPINDialog.
    /// </summary>
    public class FingerPrintInfo
    {
        const string KEYSTORE_NAME = "AndroidKeyStore";

        private bool _isVerified;
        private bool _isPIN;

        /// <summary>
        /// Raised with the result each time a callback sets IsVerified.
        /// </summary>
        public event Action<bool, string> OnFingerPrintStatus;

        /// <summary>
        /// Raised when the user chooses the PIN instead of the fingerprint.
        /// </summary>
        public event Action<bool> OnShowPINDialog;

        /// <summary>
        /// Title of the prompt; the app's name unless set.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Text under the title of the prompt.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Text of the prompt's negative button.
        /// </summary>
        public string CancelText { get; set; } = "Cancel";

        /// <summary>
        /// The last error or help text of the sensor.
        /// </summary>
        public string ErrorMessage { get; set; } = string.Empty;

        /// <summary>
        /// In app biometric mode the negative button does not switch to the PIN.
        /// </summary>
        public bool IsAppBiometricMode { get; set; }

        /// <summary>
        /// The result of the last attempt; setting it raises OnFingerPrintStatus.
        /// </summary>
        public bool IsVerified
        {
            get { return _isVerified; }
            set
            {
                _isVerified = value;
                OnFingerPrintStatus?.Invoke(value, ErrorMessage);
            }
        }

        /// <summary>
        /// Set when the user chose the PIN; setting it raises OnShowPINDialog.
        /// </summary>
        public bool IsPIN
        {
            get { return _isPIN; }
            set
            {
                _isPIN = value;
                OnShowPINDialog?.Invoke(value);
            }
        }

        /// <summary>
        /// True when the device has a fingerprint sensor with at least one finger enrolled.
        /// </summary>
        public bool CheckHardwareExists()
        {
            try
            {
                FingerprintManagerCompat fingerprintManager = FingerprintManagerCompat.From(Application.Context);
                return fingerprintManager.IsHardwareDetected && fingerprintManager.HasEnrolledFingerprints;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CheckHardwareExists", ex.Message, LogType.Exception);
            }
            return false;
        }

        /// <summary>
        /// Shows the system biometric prompt over the current activity (Android P and later).
        /// Returns false when it could not be shown.
        /// </summary>
        public bool VerifyFingerPrint()
        {
            try
            {
                var activity = (FragmentActivity)ApplicationState.CurrentActivity;
                var promptInfo = new BiometricPrompt.PromptInfo.Builder()
                    .SetTitle(string.IsNullOrEmpty(Title) ? EnterpriseHelper.GetTextForCurrentEnterprise(Application.Context, Resource.String.app_name) : Title)
                    .SetDescription(Description)
                    .SetNegativeButtonText(CancelText)
                    .Build();
                var biometricPrompt = new BiometricPrompt(activity, ContextCompat.GetMainExecutor(activity), new KPAuthCallback(this));
                biometricPrompt.Authenticate(promptInfo, new BiometricPrompt.CryptoObject(CreateCipher()));
                return true;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("VerifyFingerPrint", ex.Message, LogType.Exception);
            }
            return false;
        }

        /// <summary>
        /// Listens to the fingerprint sensor without a system prompt (before Android P).
        /// </summary>
        public void VerifyFingerPrintLessThanP()
        {
            try
            {
                FingerprintManagerCompat fingerprintManager = FingerprintManagerCompat.From(Application.Context);
                fingerprintManager.Authenticate(new FingerprintManagerCompat.CryptoObject(CreateCipher()), 0, new AndroidX.Core.OS.CancellationSignal(), new KPAuthCallbackLessThanP(this), null);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("VerifyFingerPrintLessThanP", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// An AES cipher over a keystore key that needs the user's authentication, so a
        /// successful result carries it back.
        /// </summary>
        private static Cipher CreateCipher()
        {
            var keyName = Application.Context.PackageName + "fingerprint";
            var keyGenerator = KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes, KEYSTORE_NAME);
            keyGenerator.Init(new KeyGenParameterSpec.Builder(keyName, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt)
                .SetBlockModes(KeyProperties.BlockModeCbc)
                .SetEncryptionPaddings(KeyProperties.EncryptionPaddingPkcs7)
                .SetUserAuthenticationRequired(true)
                .Build());
            var key = keyGenerator.GenerateKey();
            var cipher = Cipher.GetInstance(KeyProperties.KeyAlgorithmAes + "/" + KeyProperties.BlockModeCbc + "/" + KeyProperties.EncryptionPaddingPkcs7);
            cipher.Init(CipherMode.EncryptMode, key);
            return cipher;
        }
    }
}
