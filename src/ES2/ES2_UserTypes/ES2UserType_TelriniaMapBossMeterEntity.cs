/*
 * Serializes MapBossMeterEntity as its MapMasterType followed by a float Count. Read takes both in
 * that order and applies them with ReConfigure on a supplied or newly created instance.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaMapBossMeterEntity : ES2Type
{ 
  public ES2UserType_TelriniaMapBossMeterEntity() : base(typeof(Telrinia.MapBossMeterEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.MapBossMeterEntity)obj;
                writer.Write<Telrinia.MapMasterType>(data.MapMasterType);
                writer.Write<System.Single>(data.Count);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = Telrinia.MapBossMeterEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.MapBossMeterEntity)c;
                // Both reads happen before ReConfigure so the object is updated in one call. The
                // map type must come first because Write emits it first.
                var mapMasterType = reader.Read<Telrinia.MapMasterType>();
                var count = reader.Read<System.Single>();
instance.ReConfigure(mapMasterType,count);
  }
}
