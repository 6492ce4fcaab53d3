using System;using System.Collections.Generic;using System.Text;namespace Hashing{public class HashKey{private readonly string text;public HashKey(string strHash){text=strHash;}
public string Text{get{return text;}}
/// <summary>
/// Keys match only on identical text, and a null key never matches.
/// </summary>
public bool SameKeyAs(HashKey other){if(null==other){return false;}
if(Text==other.Text){return true;}
return false;}}}
