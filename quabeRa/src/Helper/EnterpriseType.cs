using alraVo.Common;

namespace quabeRa.Helper
{
    /// <summary>
    /// The enterprise stored as "CurrentEnterprise" at sign-in; the numbers are those of
    /// alraVo.Common.Enterprises.
    /// </summary>
    public enum EnterpriseType
    {
        /// <summary>The default enterprise.</summary>
        Manhattan = (int)Enterprises.Galdarix,
        /// <summary>The enterprise of the manifest's Irvine domain.</summary>
        Irvine = (int)Enterprises.Obvemex
    }
}
