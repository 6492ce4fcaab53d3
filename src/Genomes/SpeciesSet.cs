using System;using System.Collections.Generic;using System.Text;namespace Genomes{public sealed class SpeciesSet:List<BlockChain>{public int NonEmptyCount{get{SpeciesSet.NonEmptyCounter counter=new SpeciesSet.NonEmptyCounter();counter.Total=0;ForEach(counter.Tally);return counter.Total;}}
public int TotalSize{get{SpeciesSet.SpeciesSizeSummer summer=new SpeciesSet.SpeciesSizeSummer();summer.Total=0;ForEach(summer.Accumulate);return summer.Total;}}
/// <summary>
/// There is one chain per distinct Start. A chain is opened only when none has that Start as its
/// Level, and then every chain is offered the genome.
/// </summary>
public void Assign(Genome genome){SpeciesSet.SpeciesMatcher matcher;SpeciesSet.GenomeAssigner assigner=new SpeciesSet.GenomeAssigner();assigner.Genome=genome;if(0==Count){Add(new BlockChain(assigner.Genome.Start));}else{matcher=new SpeciesSet.SpeciesMatcher();matcher.Assigner=assigner;matcher.CanOpenNew=true;ForEach(matcher.Check);if(matcher.CanOpenNew){Add(new BlockChain(assigner.Genome.Start));}}
ForEach(assigner.Apply);}
/// <summary>
/// Scale is the first genome's fitness divided by the first open level times its Multiplier, never
/// below 1. Fitness 120, level 20 and multiplier 2 give 3; multiplier 10 gives 0.6, which is raised
/// to 1. The pool must not be empty.
/// </summary>
public void Evaluate(GenomePool pool,Tokens.TokenGroupList groups,System.ComponentModel.BackgroundWorker worker,System.ComponentModel.DoWorkEventArgs args){int fitness,level;SpeciesSet.SpeciesEvaluator evaluator=new SpeciesSet.SpeciesEvaluator();evaluator.Table=groups;evaluator.Worker=worker;evaluator.Args=args;fitness=pool[0].Fitness();level=evaluator.Table.FirstAvailableLevel();foreach(Genome genome in pool){genome.Scale=fitness/(level*genome.Multiplier);if(genome.Scale<1.0f){genome.Scale=1.0f;}}
ForEach(evaluator.Evaluate);}
public SpeciesSet(){}
private sealed class NonEmptyCounter{public int Total;public NonEmptyCounter(){}
public void Tally(BlockChain chain){if(0!=chain.Count){Total++;}}}
private sealed class SpeciesSizeSummer{public int Total;public SpeciesSizeSummer(){}
public void Accumulate(BlockChain chain){Total+=chain.TotalSize;}}
private sealed class GenomeAssigner{public Genome Genome;public GenomeAssigner(){}
public void Apply(BlockChain chain){chain.TryAdd(Genome);}}
private sealed class SpeciesMatcher{public SpeciesSet.GenomeAssigner Assigner;public bool CanOpenNew;public SpeciesMatcher(){}
public void Check(BlockChain chain){if(chain.Level==Assigner.Genome.Start){CanOpenNew=false;}}}
private sealed class SpeciesEvaluator{public Tokens.TokenGroupList Table;public System.ComponentModel.BackgroundWorker Worker;public System.ComponentModel.DoWorkEventArgs Args;public SpeciesEvaluator(){}
public void Evaluate(BlockChain chain){chain.ApplyTemplate(Table,Worker,Args);}}}}
