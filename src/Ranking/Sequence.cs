using System;using System.Collections.Generic;using System.Text;namespace Ranking{public sealed class Sequence:List<Signature>,IComparable<Sequence>{public int Order,Priority;public string Label;public int MinLength,MaxLength,TotalWeight,Score,Remainder;public float Ratio;public bool IsMarked;public void Build(Genomes.GenomePool pool,Tokens.TokenList leftovers){pool.ForEach(AddGenome);if(0!=leftovers.CountUnused()){Sequence.SignatureScorer scorer=new Sequence.SignatureScorer();scorer.Total=0;scorer.Node=new Signature(0);scorer.Node.IsFinal=false;leftovers.ForEach(scorer.Accumulate);scorer.Total-=Tokens.Token.Bonus;Add(scorer.Node);Score=scorer.Total;IsLive=false;}
// Sorting then reversing brings equal signatures together so that neighbours can be compared. Each
// repeat gets a Level one above the one before it, so a run of three ends with Levels 1, 2 and 3.
Sort();Reverse();for(int i=0;i<Count-1;i++){if(base[i].SameAs(base[i+1])){base[i].IsLinked=true;base[i+1].Level=base[i].Level+1;}}
// TotalWeight is the amount left unused and Remainder is the amount placed. With amounts 5, 3 and
// 2 and only the 2 unused, these are 2 and 8.
TotalWeight=leftovers.SumUnusedAmount();Remainder=leftovers.SumAmount()-leftovers.SumUnusedAmount();}
public bool Matches(Sequence other){if(null==other){return false;}
// Compares entry by entry over this sequence's length, so other must have at least as many
// entries.
for(int i=0;i<Count;i++){if(!base[i].SameAs(other[i])){return false;}}
return true;}
/// <summary>
/// Ranks lower Score first, then the sequence whose widest Span is larger, then more linked
/// signatures, then higher Priority.
/// </summary>
public int CompareTo(Sequence other){if(null==other){return Score;}
if(Score!=other.Score){return Score-other.Score;}
int maxSpan=0,otherMaxSpan=0;foreach(Signature node in this){if(maxSpan<node.Span){maxSpan=node.Span;}}
foreach(Signature node in other){if(otherMaxSpan<node.Span){otherMaxSpan=node.Span;}}
if(maxSpan!=otherMaxSpan){return otherMaxSpan-maxSpan;}
{int linked=0;{int otherLinked=0;foreach(Signature node in this){if(node.IsLinked){linked++;}}
foreach(Signature node in other){if(node.IsLinked){otherLinked++;}}
if(linked!=otherLinked){return otherLinked-linked;}
if(other.Priority!=Priority){return other.Priority-Priority;}
return 0;}}}
public bool IsLive=true;public Sequence(){}
/// <summary>
/// Span holds the unscaled room left. Trim shrinks the arrays to EntryCount, so Record must not be
/// called on this signature afterwards.
/// </summary>
private void AddGenome(Genomes.Genome genome){Sequence.SignatureBuilder builder=new Sequence.SignatureBuilder();builder.Target=new Signature(genome.Start);genome.ForEach(builder.AddItem);builder.Target.Span=genome.RawFitness();builder.Target.IsFinal=true;builder.Target.Trim();Add(builder.Target);}
private sealed class SignatureBuilder{public Signature Target;public SignatureBuilder(){}
public void AddItem(Tokens.Token token){Target.Record(token.Amount,token.Name);}}
private sealed class SignatureScorer{public int Total;public Signature Node;public SignatureScorer(){}
public void Accumulate(Tokens.Token token){if(!token.IsUsed){Node.Record(token.Amount,token.Name);Total+=token.Priority;}}}}
public class Signature:IComparable<Signature>{public int[]Ids=new int[Capacity];public int[]Counts=new int[Capacity];public string[]Labels=new string[Capacity];private const int Capacity=1000;public int Length;public int Span;public int EntryCount;public int Level;public bool IsLinked,IsFinal;public Signature(int length){Length=length;Level=1;}
public void Record(int id,string label){bool found=false;for(int i=0;i<Capacity;i++){if(Ids[i]==id&&Labels[i]==label){Counts[i]++;found=true;break;}}
if(!found){Ids[EntryCount]=id;Counts[EntryCount]=1;Labels[EntryCount]=label;EntryCount++;}}
public bool SameAs(Signature other){if(null==other){return false;}
if(other.EntryCount!=EntryCount){return false;}
if(other.Length!=Length){return false;}
if(other.Span!=Span){return false;}
for(int i=0;i<other.EntryCount;i++){if(other.Ids[i]!=Ids[i]){return false;}
if(other.Counts[i]!=Counts[i]){return false;}
if(other.Labels[i]!=Labels[i]){return false;}}
return true;}
public void Trim(){int[]ids=new int[EntryCount];int[]counts=new int[EntryCount];string[]labels=new string[EntryCount];for(int i=0;i<EntryCount;i++){ids[i]=Ids[i];counts[i]=Counts[i];labels[i]=Labels[i];}
Ids=ids;Counts=counts;Labels=labels;}
public int CompareTo(Signature other){if(null==other){return Length;}
if(Length!=other.Length){return Length-other.Length;}
if(EntryCount<=other.EntryCount){for(int i=0;i<EntryCount;i++){if(Ids[i]!=other.Ids[i]){return Ids[i]-other.Ids[i];}
if(Labels[i]!=other.Labels[i]){return Labels[i].CompareTo(other.Labels[i]);}}}else{for(int i=0;i<other.EntryCount;i++){if(Ids[i]!=other.Ids[i]){return Ids[i]-other.Ids[i];}
if(Labels[i]!=other.Labels[i]){return Labels[i].CompareTo(other.Labels[i]);}}}
if(Span!=other.Span){return Span-other.Span;}
if(EntryCount!=other.EntryCount){return EntryCount-other.EntryCount;}
return 0;}}}
