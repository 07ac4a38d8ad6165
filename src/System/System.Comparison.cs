/*
 * Compares objects by identity instead of by any overridden Equals, so two distinct objects that
 * are equal by value stay separate keys; null hashes to 0.
 */
namespace System {

    public class ReferenceEqualityComparer : System.Collections.Generic.EqualityComparer<object> {
        public ReferenceEqualityComparer() {
        }

        public override bool Equals(object x, object y) {
            return ReferenceEquals(x, y);
        }

        public override int GetHashCode(object obj) {
            if (obj == null) {
                return 0;
            }
            return obj.GetHashCode();
        }
    }
}
