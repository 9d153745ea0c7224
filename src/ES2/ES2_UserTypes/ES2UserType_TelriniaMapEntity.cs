/*
 * Serializes MapEntity as its map type, the set of character ids, lists of enemies and drop items,
 * and two boss floats. Read assigns each property directly in the same order. The nested
 * EnemyEntity and DropItemEntity elements are handled by their own registered serializers, so
 * their layouts are part of this one.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaMapEntity : ES2Type
{ 
  public ES2UserType_TelriniaMapEntity() : base(typeof(Telrinia.MapEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.MapEntity)obj;
                writer.Write<Telrinia.MapMasterType>(data.MapTypeValue);
                writer.Write<System.String>(data.CharacterIds);
                writer.Write<Telrinia.EnemyEntity>(data.Enemies);
                writer.Write<Telrinia.DropItemEntity>(data.DropItems);
                writer.Write<System.Single>(data.BossEncounterCount);
                writer.Write<System.Single>(data.BossHp);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = Telrinia.MapEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.MapEntity)c;
                instance.MapTypeValue = reader.Read<Telrinia.MapMasterType>();
                // CharacterIds is restored with ReadHashSet, while Enemies and DropItems use
                // ReadList. These three reads must stay in the order of the matching writes, with
                // the two boss floats after them.
                instance.CharacterIds = reader.ReadHashSet<System.String>();
                instance.Enemies = reader.ReadList<Telrinia.EnemyEntity>();
                instance.DropItems = reader.ReadList<Telrinia.DropItemEntity>();
                instance.BossEncounterCount = reader.Read<System.Single>();
                instance.BossHp = reader.Read<System.Single>();
  }
}
