using UnityEngine;

namespace Telrinia
{
    public static class AssertUtils
    {
        public static void Failure(string message)
        {
            // Unity strips Debug.Assert from builds without assertions, so this does nothing
            // there.
            Debug.Assert(false, message);
        }
    }
}
