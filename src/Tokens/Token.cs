using System;using System.Collections.Generic;using System.Text;namespace Tokens{public sealed class Token:IComparable<Token>{public static int Bonus;public int Priority;public int Amount;public bool IsUsed,IsReserved;public string Name;public Token(int amount,string name){Priority=amount+Bonus;Amount=amount;Name=name;}
/// <summary>
/// Higher Priority sorts first, then by Name. Priority holds the Bonus in force when the token was
/// created.
/// </summary>
public int CompareTo(Token other){if(null==other){return-Priority;}
if(Priority!=other.Priority){return other.Priority-Priority;}
return Name.CompareTo(other.Name);}}}
