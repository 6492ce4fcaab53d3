using System;using System.Collections.Generic;using System.Text;namespace Tokens{public sealed class TokenGroup:List<Token>,IComparable<TokenGroup>{public int Level;public bool IsSealed;private float factor;public int UnusedCount{get{TokenGroup.UnusedTokenCounter counter=new TokenGroup.UnusedTokenCounter();counter.Total=0;ForEach(counter.CountIfUnused);return counter.Total;}}
/// <summary>
/// Level 30 with 4 unused tokens gives 120.
/// </summary>
public int WeightedCount{get{return Level*UnusedCount;}}
public float Factor{get{return factor;}
set{factor=value;}}
public bool TryAdd(Token token){if(null==token){return false;}
if(token.Priority==Level){Add(token);return true;}
return false;}
/// <summary>
/// Scans from the end and ignores IsReserved. TakeUnused scans from the start, skips reserved
/// tokens and reserves the one it returns.
/// </summary>
public Token PeekUnused(){for(int i=Count-1;0<=i;i--){if(!this[i].IsUsed){return this[i];}}
return null;}
public Token TakeUnused(){for(int i=0;i<Count;i++){if(!this[i].IsUsed&&!this[i].IsReserved){this[i].IsReserved=true;return this[i];}}
return null;}
public int CompareTo(TokenGroup other){if(null==other){return-Level;}
return other.Level-Level;}
/// <summary>
/// New groups start sealed. Search and most TokenGroupList queries skip sealed groups.
/// </summary>
public TokenGroup(int level){Level=level;IsSealed=true;}
private sealed class UnusedTokenCounter{public int Total;public UnusedTokenCounter(){}
public void CountIfUnused(Token token){if(!token.IsUsed){Total++;}}}}}
