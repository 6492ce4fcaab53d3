using System;using System.Collections.Generic;using System.Text;namespace Genomes{public class GenomeFitnessComparer:IComparer<Genome>{public int Compare(Genome left,Genome right){if(null!=left&&null!=right){return left.Fitness()-right.Fitness();}
// Lower Fitness sorts first, and a null side counts as fitness 0.
if(null==left&&null!=right){return-right.Fitness();}
if(null!=left&&null==right){return left.Fitness();}
if(null==left&&null==right){return 0;}
return 0;}}}
