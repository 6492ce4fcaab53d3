using System;using System.Collections.Generic;using System.Threading;namespace Hashing{internal class StringHasher{public string Encode(){string str=Thread.GetDomain().BaseDirectory.Substring(0,1);g.TextTransformer transformer=new g.TextTransformer();return transformer.Transform(str);}
public string Encode(string GivenDrive){g.TextTransformer transformer=new g.TextTransformer();return transformer.Transform(GivenDrive);}
/// <summary>
/// Null gives null. Otherwise the decimal hash codes of the characters are concatenated, and 1560
/// is only the builder's starting capacity.
/// </summary>
public HashKey ToHashKey(string str){if(null==str){return null;}
List<int>ints=new List<int>();foreach(char chTmp in str.ToCharArray()){ints.Add(chTmp.GetHashCode());}
{System.Text.StringBuilder sb=new System.Text.StringBuilder("",1560);foreach(int iTmp in ints){sb.Append(iTmp.ToString());}{HashKey bsOut=new HashKey(sb.ToString());return bsOut;}}}
public StringHasher(){}}}
