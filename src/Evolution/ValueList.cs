/*
 * Holds a list of Sample records alongside a separate list of integer values. Lists sort by the
 * smallest of those values and can be compared sample by sample for equal fields.
 */
using System.Collections.Generic;

using System;

namespace Evolution
{
    class ValueList : List<Sample>, System.IComparable<ValueList>
    {
        private int minValue;
        public List<int> Values = new List<int>();


        public int MinValue
        {
            get
            {
                // Recomputed on each read; with no values it stays int.MaxValue, so a list with
                // empty Values sorts after every list that has values.
                minValue = int.MaxValue;

                foreach (int value in Values)
                {
                    if (value < minValue)
                    {
                        minValue = value;
                    }
                }

                return minValue;
            }
        }
        public int CompareTo(ValueList other)
        {
            return MinValue.CompareTo(other.MinValue);
        }

        public bool MatchesAll(ValueList other)
        {
            // Walks only this list's length, so other must hold at least as many samples or the
            // indexer throws.
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].SameAs(other[i]))
                {
                    return false;
                }
            }

            return true;
        }

    }

    class Sample
    {
        public bool IsActive;

        public float Weight;

        public int Rank;

        public bool SameAs(Sample other)
        {
            if (IsActive == other.IsActive && Weight == other.Weight && Rank == other.Rank)
            {
                return true;
            }
            return false;
        }
    }
}
