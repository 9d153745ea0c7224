/*
 * Wraps a string-to-string dictionary for ES2. Write passes the Dictionary to the key/value writer
 * overload. Read assigns a newly read Dictionary<string, string> to the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaES2Dictionary_StringString_Wrapper : ES2Type
{ 
  public ES2UserType_TelriniaES2Dictionary_StringString_Wrapper() : base(typeof(Telrinia.ES2Dictionary_StringString_Wrapper)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.ES2Dictionary_StringString_Wrapper)obj;
                writer.Write<System.String, System.String>(data.Dictionary);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = new Telrinia.ES2Dictionary_StringString_Wrapper();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.ES2Dictionary_StringString_Wrapper)c;
                // The Dictionary reference is replaced, not merged into, so entries the target
                // held before the read do not survive it.
                instance.Dictionary = reader.ReadDictionary<System.String, System.String>();
  }
}
