/*
 * Orders genomes by Threshold from highest to lowest, treating a null genome as Threshold 0.
 */
using System.Collections.Generic;

namespace Genomes
{
    public class RankComparer : IComparer<Genome>
    {
        public int Compare(Genome obj1, Genome obj2)
        {
            if (obj1 != null && obj2 != null)
            {
                // Example: thresholds 3 and 7 give 4, so the 7 sorts first.
                return obj2.Threshold - obj1.Threshold;
            }
            if (obj1 == null && obj2 != null)
            {
                return obj2.Threshold;
            }
            if (obj1 != null && obj2 == null)
            {
                return -obj1.Threshold;
            }
            if (obj1 == null && obj2 == null)
            {
                return 0;
            }

            return 0;
        }

    }
}
