// Stand-in for UniRx's Unit: the single "nothing" value that event streams carry when only the moment matters.
using System;

namespace UniRx
{
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        static readonly Unit _default = new Unit();

        public static Unit Default { get { return _default; } }

        public static bool operator ==(Unit first, Unit second) { return true; }

        public static bool operator !=(Unit first, Unit second) { return false; }

        public bool Equals(Unit other) { return true; }

        public override bool Equals(object obj) { return obj is Unit; }

        public override int GetHashCode() { return 0; }

        public override string ToString() { return "()"; }
    }
}
