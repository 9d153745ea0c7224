/*
 * Holds a value from before and after a change, fixed at construction.
 */
namespace Telrinia
{
    /// <summary>
    /// 変化前と変化後の値の組.
    /// </summary>
    public struct ValuePair<TOld, TNew>
    {
        public TOld OldValue { get; private set; }
        public TNew NewValue { get; private set; }

        /// <summary>
        /// The this() call zeroes the struct so its auto-properties can be assigned.
        /// </summary>
        public ValuePair(TOld oldValue, TNew newValue) : this()
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
