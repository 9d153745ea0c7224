/*
 * Serializes ItemEntity as Id, EffectiveDuration, EffectiveCount, ItemTypeId and UserItemId, in
 * that order. Read assigns each property directly in the same sequence, either to a supplied
 * instance or to one created by NewInstanceForEs2.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaItemEntity : ES2Type
{ 
  public ES2UserType_TelriniaItemEntity() : base(typeof(Telrinia.ItemEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.ItemEntity)obj;
                writer.Write<System.String>(data.Id);
                writer.Write<System.Single>(data.EffectiveDuration);
                writer.Write<System.Int32>(data.EffectiveCount);
                writer.Write<System.Int32>(data.ItemTypeId);
                writer.Write<System.Int32>(data.UserItemId);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = Telrinia.ItemEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.ItemEntity)c;
                // Three consecutive Int32 values follow the float. Their read order must mirror
                // Write exactly, or the count and the two ids land in each other's properties.
                instance.Id = reader.Read<System.String>();
                instance.EffectiveDuration = reader.Read<System.Single>();
                instance.EffectiveCount = reader.Read<System.Int32>();
                instance.ItemTypeId = reader.Read<System.Int32>();
                instance.UserItemId = reader.Read<System.Int32>();
  }
}
