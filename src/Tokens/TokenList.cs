using System;using System.Collections.Generic;using System.Text;namespace Tokens{public class TokenList:List<Token>{public int CountUnused(){TokenList.UnusedCounter counter=new TokenList.UnusedCounter();counter.Total=0;ForEach(counter.Tally);return counter.Total;}
/// <summary>
/// Only tokens not yet marked used count here. TotalPriority and SumAmount below include used ones
/// as well.
/// </summary>
public int SumUnusedAmount(){TokenList.UnusedAmountSummer summer=new TokenList.UnusedAmountSummer();summer.Total=0;ForEach(summer.Accumulate);return summer.Total;}
public int TotalPriority{get{TokenList.PrioritySummer summer=new TokenList.PrioritySummer();summer.Total=0;ForEach(summer.Accumulate);return summer.Total;}}
public int SumAmount(){TokenList.AmountSummer summer=new TokenList.AmountSummer();summer.Total=0;ForEach(summer.Accumulate);return summer.Total;}
/// <summary>
/// Each of the count tokens is a separate instance, so each carries its own IsUsed and IsReserved
/// flags.
/// </summary>
public void FillWith(int amount,int count,string name){for(int i=0;i<count;i++){Add(new Token(amount,name));}}
public TokenList(){}
private sealed class UnusedCounter{public int Total;public UnusedCounter(){}
public void Tally(Token token){if(!token.IsUsed){Total++;}}}
private sealed class UnusedAmountSummer{public int Total;public UnusedAmountSummer(){}
public void Accumulate(Token token){if(!token.IsUsed){Total+=token.Amount;}}}
private sealed class PrioritySummer{public int Total;public PrioritySummer(){}
public void Accumulate(Token token){Total+=token.Priority;}}
private sealed class AmountSummer{public int Total;public AmountSummer(){}
public void Accumulate(Token token){Total+=token.Amount;}}}}
