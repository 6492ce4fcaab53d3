using System;using System.Collections.Generic;using System.Text;namespace Ranking{public class SequenceWeightComparer:IComparer<Sequence>{public int Compare(Sequence first,Sequence second){int left=0;int right=0;foreach(Signature node in first){left+=node.Level;}
foreach(Signature node in second){right+=node.Level;}
// Higher total Level sorts first. A run of three repeats adds 1 + 2 + 3 = 6.
return right-left;}}}
