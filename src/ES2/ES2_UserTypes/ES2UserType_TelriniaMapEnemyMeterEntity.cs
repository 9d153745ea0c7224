/*
 * Serializes MapEnemyMeterEntity as map type, an int Level and a float Seconds. Read consumes the
 * three values in the same order and passes them to ReConfigure, on either a supplied instance or
 * one from NewInstanceForEs2.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaMapEnemyMeterEntity : ES2Type
{ 
  public ES2UserType_TelriniaMapEnemyMeterEntity() : base(typeof(Telrinia.MapEnemyMeterEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.MapEnemyMeterEntity)obj;
                writer.Write<Telrinia.MapMasterType>(data.MapType);
                writer.Write<System.Int32>(data.Level);
                writer.Write<System.Single>(data.Seconds);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = Telrinia.MapEnemyMeterEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.MapEnemyMeterEntity)c;
                // The order here must mirror Write. If Level and Seconds were read in swapped
                // order, a float would be decoded as an int and the reverse.
                var mapType = reader.Read<Telrinia.MapMasterType>();
                var level = reader.Read<System.Int32>();
                var seconds = reader.Read<System.Single>();
instance.ReConfigure(mapType,level,seconds);
  }
}
