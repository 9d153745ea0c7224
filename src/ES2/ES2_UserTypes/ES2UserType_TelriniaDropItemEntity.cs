/*
 * Serializes DropItemEntity as id, item type, map position index and money, in that order.
 * Read(reader) creates an instance with NewInstanceForEs2 and passes it to Read(reader, c). That
 * overload reads the four values in the same order and applies them through one ReConfigure call.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaDropItemEntity : ES2Type
{ 
  public ES2UserType_TelriniaDropItemEntity() : base(typeof(Telrinia.DropItemEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.DropItemEntity)obj;
                writer.Write<System.String>(data.Id);
                writer.Write<System.Int32>(data.ItemTypeValue);
                writer.Write<System.Int32>(data.MapPositionIndex);
                writer.Write<System.Int32>(data.GetMoney);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = Telrinia.DropItemEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.DropItemEntity)c;
                // The reads must follow the write sequence exactly. Three of the values are plain
                // Int32, so swapping two reads would silently put, for example, the map position
                // into the item type without any error.
                var id = reader.Read<System.String>();
                var itemTypeValue = reader.Read<System.Int32>();
                var mapPositionIndex = reader.Read<System.Int32>();
                var getMoney = reader.Read<System.Int32>();
instance.ReConfigure(id,itemTypeValue,mapPositionIndex,getMoney);
  }
}
