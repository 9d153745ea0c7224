/*
 * Serializes LogEntity as two DateTime bounds, three counters and two nested collections of
 * CharacterLogEntity and DropItemLogEntity. Read gathers all seven values in write order and hands
 * them to ReConfigure in one call. The nested elements go through their own serializers, so
 * changing those types also changes this layout.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaLogEntity : ES2Type
{ 
  public ES2UserType_TelriniaLogEntity() : base(typeof(Telrinia.LogEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.LogEntity)obj;
                writer.Write<System.DateTime>(data.BeginDateTime);
                writer.Write<System.DateTime>(data.EndDateTime);
                writer.Write<System.Int32>(data.PopCount);
                writer.Write<System.Int32>(data.KilledCount);
                writer.Write<System.Int32>(data.EscapedCount);
                writer.Write<Telrinia.CharacterLogEntity>(data.CharacterLog);
                writer.Write<Telrinia.DropItemLogEntity>(data.DropItemLog);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = Telrinia.LogEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.LogEntity)c;
                var beginDateTime = reader.Read<System.DateTime>();
                var endDateTime = reader.Read<System.DateTime>();
                var popCount = reader.Read<System.Int32>();
                var killedCount = reader.Read<System.Int32>();
                var escapedCount = reader.Read<System.Int32>();
                // Both collections come back through ReadList, and their elements are decoded by
                // the CharacterLogEntity and DropItemLogEntity serializers registered in ES2Init.
                // They are read after the three counters because Write emits them last.
                var characterLog = reader.ReadList<Telrinia.CharacterLogEntity>();
                var dropItemLog = reader.ReadList<Telrinia.DropItemLogEntity>();
instance.ReConfigure(beginDateTime,endDateTime,popCount,killedCount,escapedCount,characterLog,dropItemLog);
  }
}
