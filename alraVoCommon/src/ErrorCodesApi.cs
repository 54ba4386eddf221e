/*
 * Holds numeric API error codes; the one code here, 10001, means the PKOC attributes are not
 * valid.
 */
namespace alraVo.Common
{
    public enum ErrorCodesApi
    {
        NotValidPKOCAttributes = 10001
    }
}
