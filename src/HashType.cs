/*
 * Enumerates four hash algorithms that a HashType value can name.
 */
namespace SmartCard1_FORM
{
    enum HashType
    {
        /// <summary>
        /// MD5 is zero, so it is the default HashType value.
        /// </summary>
        MD5,
        SHA1,
        SHA256,
        SHA512
    }
}
