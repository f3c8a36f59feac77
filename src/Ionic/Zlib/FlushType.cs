/*
 * Flush modes ordered None, Partial, Sync, Full and Finish, valued 0 to 4.
 */
namespace Ionic.Zlib
{
    public enum FlushType
    {
        None = 0,
        Partial = 1,
        Sync = 2,
        Full = 3,
        Finish = 4
    }
}
