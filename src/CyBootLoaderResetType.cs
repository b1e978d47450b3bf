/*
 * Declares a byte-backed enum whose two members take the values zero and one.
 */
namespace NetProwler
{
    public enum CyBootLoaderResetType : byte
    {
        RESET = 0,
        DIRECT_CALL = 1,
    }
}
