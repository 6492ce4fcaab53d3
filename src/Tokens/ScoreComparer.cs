using System.Collections.Generic;

namespace Tokens
{
    /// <summary>
    /// Orders by Factor from high to low. Scaling by 100 and truncating makes factors under 0.01
    /// apart equal.
    /// </summary>
    public class ScoreComparer : IComparer<TokenGroup>
    {
        public int Compare(TokenGroup x, TokenGroup y)
        {
            return (int)(y.Factor * 100f - x.Factor * 100f);
        }
    }
}
