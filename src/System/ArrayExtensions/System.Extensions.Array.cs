/*
 * Visits every index of an array of any rank. ForEach passes the action the array and the current
 * index vector, and ArrayTraverse advances that vector like an odometer, first dimension fastest.
 */
using System;

namespace System.ArrayExtensions {
    public static class ArrayExtensions {
        public static void ForEach(this Array array, Action<Array, int[]> action) {
            // Without this return, an array with a zero-length dimension would still get one call
            // at index all zeros, because the do loop runs once before Step is checked.
            if (array.LongLength == 0) return;
            ArrayTraverse walker = new ArrayTraverse(array);
            do action(array, walker.Position);
            while (walker.Step());
        }
    }

    internal class ArrayTraverse {
        public int[] Position;
        private int[] maxLengths;

        public ArrayTraverse(Array array) {
            maxLengths = new int[array.Rank];
            for (int i = 0; i < array.Rank; ++i) {
                maxLengths[i] = array.GetLength(i) - 1;
            }
            Position = new int[array.Rank];
        }

        /// <summary>
        /// Bumps the lowest dimension that is below its maximum and zeroes every lower one. Example
        /// for a 2x3 array: {1,0} becomes {0,1}. It returns false once every index is at its
        /// maximum.
        /// </summary>
        public bool Step() {
            for (int i = 0; i < Position.Length; ++i) {
                if (Position[i] < maxLengths[i]) {
                    Position[i]++;
                    for (int j = 0; j < i; j++) {
                        Position[j] = 0;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
