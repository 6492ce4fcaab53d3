using System.Collections.Generic;

namespace Tokens
{
    /// <summary>
    /// Orders by Factor from high to low. Each factor is scaled by 100 and truncated, so factors
    /// in the same hundredth are equal.
    /// </summary>
    public class ScoreComparer : IComparer<TokenGroup>
    {
        public int Compare(TokenGroup x, TokenGroup y)
        {
            return (int)(y.Factor * 100f) - (int)(x.Factor * 100f);
        }
    }
}
