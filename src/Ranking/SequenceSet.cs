using System;using System.Collections.Generic;using System.Text;namespace Ranking{public class SequenceSet:List<Sequence>{public bool AddIfNew(Sequence sequence){SequenceSet.SequenceMatchChecker checker;SequenceSet.SequenceCandidateHolder holder=new SequenceSet.SequenceCandidateHolder();holder.Candidate=sequence;lock(this){checker=new SequenceSet.SequenceMatchChecker();checker.Holder=holder;checker.Unique=true;ForEach(checker.Check);if(checker.Unique){Add(holder.Candidate);return true;}
// The check and the add share one lock, so two workers cannot both add matching layouts.
return false;}}
public void RemoveDead(){RemoveAll(IsDead);}
/// <summary>
/// Null entries are kept. Only sequences whose IsLive was cleared are removed, which Build does
/// when leftovers remain.
/// </summary>
public bool IsDead(Sequence sequence){if(null==sequence){return false;}
if(!sequence.IsLive){return true;}
return false;}
public SequenceSet(){}
private sealed class SequenceCandidateHolder{public Sequence Candidate;public SequenceCandidateHolder(){}}
private sealed class SequenceMatchChecker{public SequenceSet.SequenceCandidateHolder Holder;public bool Unique;public SequenceMatchChecker(){}
public void Check(Sequence sequence){if(sequence.Matches(Holder.Candidate)){Unique=false;}}}}}
