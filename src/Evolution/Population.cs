using System;using System.Collections.Generic;using System.Text;namespace Evolution{internal class Population:List<ValueList>{public const int RandomMutationPercent=2;public int MaxGeneValue;public float InitialScale=0.75f;public const int MutationPercent=15;public const int RestartMutationPercent=50;public const int ElitePercent=50;public const float MutationStep=0.05f;public const int MinSurvivors=2;public const int MinFitness=0;public const int BaseMutationPercent=2;public ValueList Champion=new ValueList();public List<ValueList>ChampionHistory=new List<ValueList>();public int StaleCount;public int StagnationCount;public void Evolve(){UpdateChampion();int size=Count;for(int i=0;i<size/2;i++){ValueList child=new ValueList();for(int j=0;j<Champion.Count;j++){Sample gene=new Sample();if(Random.Next(0,100)<=50){gene.IsActive=this[i][j].IsActive;gene.Weight=this[i][j].Weight;gene.Rank=this[i][j].Rank;}else{gene.IsActive=this[i+1][j].IsActive;gene.Weight=this[i+1][j].Weight;gene.Rank=this[i+1][j].Rank;}
child.Add(gene);}
Add(child);}
for(int i=1;i<size/2;i++){ValueList child=new ValueList();for(int j=0;j<Champion.Count;j++){Sample gene=new Sample();if(Random.Next(0,100)<=50){gene.IsActive=Champion[j].IsActive;gene.Weight=Champion[j].Weight;gene.Rank=Champion[j].Rank;}else{gene.IsActive=this[i][j].IsActive;gene.Weight=this[i][j].Weight;gene.Rank=this[i][j].Rank;}
child.Add(gene);}
Add(child);}
// Removes members from the front until the size is restored. With 10 members, 5 pair children and
// 4 champion children are added, so 9 are removed and only the last parent stays.
while(Count!=size){RemoveAt(0);}
foreach(ValueList individual in this){individual.Values.Clear();}
// A copy of the champion gets a 15% mutation. Once this has happened more than twice across calls,
// every member and the champion get 50%.
foreach(ValueList individual in this){if(Champion.MatchesAll(individual)&&this[0]!=individual){StaleCount++;if(StaleCount>2){System.Media.SystemSounds.Asterisk.Play();foreach(ValueList other in this){Mutate(other,RestartMutationPercent);}
Mutate(Champion,RestartMutationPercent);StaleCount=0;}else{Mutate(individual,MutationPercent);}}else if(Random.Next(0,100)<=BaseMutationPercent){Mutate(individual,MutationPercent);}}
for(int i=0;i<Count;i++){for(int j=0;j<Count;j++){if(this[i]!=this[j]&&this[i].MatchesAll(this[j])){Mutate(this[j],RestartMutationPercent);}}}}
private void UpdateChampion(){Sort();if(this[0].MinValue<Champion.MinValue){PromoteChampion();}
if(this[0].MinValue==Champion.MinValue){StagnationCount++;bool found=false;foreach(ValueList previous in ChampionHistory){if(this[0].MatchesAll(previous)){found=true;break;}}
if(!found&&0<=StagnationCount){PromoteChampion();}}}
/// <summary>
/// Genes are copied so that mutating the leader afterwards leaves the champion unchanged, and each
/// champion is a new list so that the history keeps the earlier ones.
/// </summary>
private void PromoteChampion(){StaleCount=0;StagnationCount=0;Champion=new ValueList();foreach(Sample source in this[0]){Sample copy=new Sample();copy.IsActive=source.IsActive;copy.Weight=source.Weight;copy.Rank=source.Rank;Champion.Add(copy);}
foreach(int value in this[0].Values){Champion.Values.Add(value);}
ChampionHistory.Add(Champion);Mutate(this[0],MutationPercent);}
/// <summary>
/// Each gene changes with chance percent+1 in 100. A changed gene flips, gets a Weight in [0.05,
/// 1.05), and one time in five also gets a new Rank below MaxGeneValue.
/// </summary>
public void Mutate(ValueList target,float percent){foreach(Sample gene in target){if(Random.Next(0,100)<=percent){gene.IsActive=!gene.IsActive;gene.Weight=(float)Random.NextDouble()+MutationStep;if(Random.Next(0,5)<1){gene.Rank=Random.Next(0,MaxGeneValue);}}}
target.Values.Clear();}
public void LoadFrom(Genomes.GenomePool pool,int index){int size=pool.Count;for(int i=0;i<size;i++){pool[i].IsScaled=this[index][pool[i].Index].IsActive;pool[i].Multiplier=this[index][pool[i].Index].Weight;pool[i].Threshold=this[index][pool[i].Index].Rank;}}
public Population(int geneCount,int size,int maxGeneValue,float initialScale){MaxGeneValue=maxGeneValue;InitialScale=initialScale;for(int j=0;j<size;j++){ValueList individual=new ValueList();for(int i=0;i<geneCount;i++){Sample gene=new Sample();gene.Weight=InitialScale;if(Random.Next(0,100)<=RandomMutationPercent){gene.IsActive=true;gene.Weight=(float)Random.NextDouble()+MutationStep;}else{gene.IsActive=false;}
gene.Rank=0;individual.Add(gene);}
Add(individual);}
{
// The first individual is forced all inactive and the last all active, so both extremes are
// present from the start.
foreach(Sample gene in this[0]){gene.IsActive=false;gene.Weight=InitialScale;gene.Rank=0;}}{
foreach(Sample gene in this[Count-1]){gene.IsActive=true;gene.Weight=InitialScale;gene.Rank=Random.Next(0,maxGeneValue);}}
Champion.Values.Add(int.MaxValue);}
public static System.Random Random=new System.Random();}}
