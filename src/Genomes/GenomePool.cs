using System;using System.Collections.Generic;using System.Text;namespace Genomes{public sealed class GenomePool:List<Genome>{public int Size{get{return Count;}}
public int TotalLength{get{GenomePool.LengthSummer summer=new GenomePool.LengthSummer();summer.Total=0;ForEach(summer.Accumulate);return summer.Total;}}
public int UnlockedCount{get{GenomePool.UnlockedCounter counter=new GenomePool.UnlockedCounter();counter.Total=0;ForEach(counter.Tally);return counter.Total;}}
/// <summary>
/// Index continues from the current count, so it matches each genome's position as long as genomes
/// are only added this way.
/// </summary>
public void AddGenomes(int start,int count,int span){int j=Count;for(int i=0;i<count;i++){Add(new Genome(start,span,j));j++;}}
/// <summary>
/// Each genome's tokens are sorted before the pool is ordered by Start.
/// </summary>
public void SortAll(){ForEach(SortGenome);Sort();}
public GenomePool(){}
private sealed class LengthSummer{public int Total;public LengthSummer(){}
public void Accumulate(Genome genome){Total+=genome.Start;}}
private sealed class UnlockedCounter{public int Total;public UnlockedCounter(){}
public void Tally(Genome genome){if(!genome.IsLocked){Total++;}}}
private static void SortGenome(Genome genome){genome.Sort();}}}
