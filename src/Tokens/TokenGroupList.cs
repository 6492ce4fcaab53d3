using System;using System.Collections.Generic;using System.Text;namespace Tokens{public sealed class TokenGroupList:List<TokenGroup>{public int UnusedTokenCount{get{TokenGroupList.UnusedTotalSummer summer=new TokenGroupList.UnusedTotalSummer();summer.Total=0;ForEach(summer.Accumulate);return summer.Total;}}
public int WeightedTokenCount{get{TokenGroupList.WeightedTotalSummer summer=new TokenGroupList.WeightedTotalSummer();summer.Total=0;ForEach(summer.Accumulate);return summer.Total;}}
/// <summary>
/// A group is appended only when none has this Priority as its Level. The token is then offered to
/// every group and kept only by the matching one. New groups start sealed.
/// </summary>
public void AddToken(Token token){TokenGroupList.TokenInserter inserter=new TokenGroupList.TokenInserter();inserter.Token=token;if(null==inserter.Token){return;}
inserter.CanAppend=true;ForEach(inserter.Check);if(inserter.CanAppend){Add(new TokenGroup(inserter.Token.Priority));}
ForEach(inserter.Insert);}
/// <summary>
/// Returns int.MaxValue when no open group has an unused token, so any remainder counts as below
/// it.
/// </summary>
public int LastAvailableLevel(){for(int i=Count-1;0<=i;i--){if(!base[i].IsSealed&&null!=base[i].PeekUnused()){return base[i].Level;}}
return int.MaxValue;}
public int FirstAvailableLevel(){for(int i=0;i<Count;i++){if(!base[i].IsSealed&&null!=base[i].PeekUnused()){return base[i].Level;}}
return 0;}
public int LastLevelWithToken(){for(int i=Count-1;0<=i;i--){if(null!=base[i].PeekUnused()){return base[i].Level;}}
return int.MaxValue;}
/// <summary>
/// Only peeks: the token is neither reserved nor marked used. A group at this level must exist.
/// </summary>
public Token TakeTokenAt(int level){TokenGroupList.LevelMatcher matcher=new TokenGroupList.LevelMatcher();matcher.Level=level;return Find(matcher.MatchesLevel).PeekUnused();}
public Token TakeTokenFor(int level){int i;for(i=0;i<Count;i++){if(level==base[i].Level){return base[i].TakeUnused();}}
return null;}
public TokenGroupList(){}
private sealed class UnusedTotalSummer{public int Total;public UnusedTotalSummer(){}
public void Accumulate(TokenGroup group){if(!group.IsSealed){Total+=group.UnusedCount;}}}
private sealed class WeightedTotalSummer{public int Total;public WeightedTotalSummer(){}
public void Accumulate(TokenGroup group){if(!group.IsSealed){Total+=group.WeightedCount;}}}
private sealed class TokenInserter{public bool CanAppend;public Token Token;public TokenInserter(){}
public void Check(TokenGroup group){if(group.Level==Token.Priority){CanAppend=false;}}
public void Insert(TokenGroup group){group.TryAdd(Token);}}
private sealed class LevelMatcher{public int Level;public LevelMatcher(){}
public bool MatchesLevel(TokenGroup group){if(group.Level==Level){return true;}
return false;}}}}
