using System;using System.Text;namespace Genomes{public sealed class Genome:Tokens.TokenList,IComparable<Genome>{public bool IsLocked;public int LastFitness;public int Start;public int End;public float Scale;public float Multiplier;public bool IsScaled;public int Threshold,Index;public int Fitness(){int room=End-TotalPriority;if(0!=room&&room<End-Start){return Start-TotalPriority;}
// SpeciesSet.Evaluate keeps Scale at 1 or more, so this only shrinks the room left, truncating: 90
// over 3 gives 30.
if(IsScaled){room=(int)(room/Scale);}
return room;}
/// <summary>
/// Gives the room left without the Start branch or scaling: Start 100, span 50 and priorities
/// totalling 40 give 110.
/// </summary>
public int RawFitness(){return End-TotalPriority;}
public bool TryAddToken(Tokens.Token token){if(null==token||token.IsUsed){return false;}
if(token.Priority<=Fitness()){Add(token);token.IsUsed=true;return true;}
return false;}
public bool Pack(Tokens.TokenGroupList groups){int slots;Tokens.Token[]options;Tokens.Token[]scratch;if(null==groups){return false;}
// There are enough slots for as many pieces of the last open level as fit in End, plus one: End
// 100 and level 30 give 4. LastFitness is reset because Search treats it as the best remainder so
// far.
LastFitness=Fitness();slots=End/groups.LastAvailableLevel()+1;options=new Tokens.Token[slots];scratch=new Tokens.Token[slots];Search(LastFitness,0,scratch,options,groups).CopyTo(options,0);if(null==options[0]){return false;}
for(int i=0,iT=options.Length;i<iT;i++){if(null==options[i]){break;}
TryAddToken(options[i]);}
return true;}
/// <summary>
/// Each deeper pick must come from a level no higher than the previous one, so each combination is
/// tried in one order only. A pick is marked used during the deeper search so that its group yields
/// another token. The search stops once the best remainder is at or below Threshold.
/// </summary>
public Tokens.Token[]Search(int room,int depth,Tokens.Token[]picks,Tokens.Token[]best,Tokens.TokenGroupList groups){Tokens.Token candidate;int rest;foreach(Tokens.TokenGroup group in groups){if(group.IsSealed||room<group.Level){}else{if(LastFitness<=Threshold){break;}
candidate=group.PeekUnused();if(null!=candidate){rest=room-group.Level;switch(depth){case 0:if(rest<groups.LastAvailableLevel()){if(LastFitness<=rest){continue;}
LastFitness=rest;picks[depth]=candidate;picks[depth+1]=null;picks.CopyTo(best,0);if(LastFitness>Threshold){continue;}
return best;}
picks[depth]=candidate;picks[depth+1]=null;picks[depth].IsUsed=true;Search(rest,depth+1,picks,best,groups).CopyTo(best,0);picks[depth].IsUsed=false;break;default:if(picks[depth-1].Priority>=group.Level){if(rest<groups.LastAvailableLevel()){if(LastFitness<=rest){continue;}
LastFitness=rest;picks[depth]=candidate;picks[depth+1]=null;picks.CopyTo(best,0);if(LastFitness>Threshold){continue;}
return best;}
picks[depth]=candidate;picks[depth+1]=null;picks[depth].IsUsed=true;Search(rest,depth+1,picks,best,groups).CopyTo(best,0);picks[depth].IsUsed=false;}
break;}}}}
if(null==best[0]){picks.CopyTo(best,0);}
return best;}
public int CompareTo(Genome other){if(null==other){return Start;}
if(Start!=other.Start){return Start-other.Start;}
if(Count>=other.Count){for(int i=0;i<other.Count;i++){if(this[i].Amount!=other[i].Amount){return other[i].Amount-this[i].Amount;}
if(this[i].Name!=other[i].Name){return other[i].Name.CompareTo(this[i].Name);}}}else{for(int i=0;i<Count;i++){if(this[i].Amount!=other[i].Amount){return other[i].Amount-this[i].Amount;}
if(this[i].Name!=other[i].Name){return other[i].Name.CompareTo(this[i].Name);}}}
return 0;}
public Genome(int start,int span,int index){Start=start;End=start+span;Index=index;}}}
