/*
 * Serializes DropItemLogEntity as two ints, item type id then drop count. Read takes both in that
 * order and passes them to ReConfigure on the target instance.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaDropItemLogEntity : ES2Type
{ 
  public ES2UserType_TelriniaDropItemLogEntity() : base(typeof(Telrinia.DropItemLogEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.DropItemLogEntity)obj;
                writer.Write<System.Int32>(data.ItemTypeId);
                writer.Write<System.Int32>(data.DropCount);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = Telrinia.DropItemLogEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.DropItemLogEntity)c;
                // Both fields are Int32, so the stream itself cannot tell them apart. Only their
                // order keeps item type id and drop count from being swapped.
                var itemTypeId = reader.Read<System.Int32>();
                var dropCount = reader.Read<System.Int32>();
instance.ReConfigure(itemTypeId,dropCount);
  }
}
