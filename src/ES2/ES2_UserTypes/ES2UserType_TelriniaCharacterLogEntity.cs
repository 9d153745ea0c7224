/*
 * Serializes CharacterLogEntity as a character id string followed by a kill count int. Read takes
 * both values in that order and hands them to ReConfigure, on either a supplied object or one from
 * NewInstanceForEs2.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaCharacterLogEntity : ES2Type
{ 
  public ES2UserType_TelriniaCharacterLogEntity() : base(typeof(Telrinia.CharacterLogEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.CharacterLogEntity)obj;
                writer.Write<System.String>(data.CharacterId);
                writer.Write<System.Int32>(data.KilledCount);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = Telrinia.CharacterLogEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.CharacterLogEntity)c;
                // Both values are read into locals first because the stream order is fixed, and
                // ReConfigure receives them together in a single call.
                var characterId = reader.Read<System.String>();
                var killedCount = reader.Read<System.Int32>();
instance.ReConfigure(characterId,killedCount);
  }
}
