namespace quabeRa.Helper
{
    /// <summary>
    /// The result byte a PKOC reader sends after checking the credential. 1 is granted, as
    /// the ECDHE exchange also reads it; 0 is a plain refusal.
    /// </summary>
    public enum AccessResponseCode : byte
    {
        /// <summary>Denied for an unknown reason.</summary>
        AccessDeniedUnknownFailure = 0x00,
        /// <summary>Access granted.</summary>
        AccessGranted = 0x01,
        /// <summary>Signature verified, but the credential has no permission.</summary>
        AccessDeniedNoPermission = 0x02,
        /// <summary>Signature not verified.</summary>
        AccessDeniedDeactivated = 0x03
    }
}
