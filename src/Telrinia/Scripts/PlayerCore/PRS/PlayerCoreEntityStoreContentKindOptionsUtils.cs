/*
 * Returns true only when every bit of other is also set in mine; a zero other always returns true,
 * since mine & 0 equals 0.
 */
namespace Telrinia
{
    public static class PlayerCoreEntityStoreContentKindOptionsUtils
    {
        public static bool ContainsFlag(this PlayerCoreEntityStoreContentKindOptions mine,
            PlayerCoreEntityStoreContentKindOptions other)
        {
            return other == (mine & other);
        }
    }
}
