/*
 * Serializes EnemyEntity as seven values in a fixed order: Id, SumInHomeSeconds, Hp, State,
 * MapPositionIndex, BattleCount and EnemyTypeValue. Read assigns each property directly, in that
 * same order, on either a supplied instance or one from NewInstanceForEs2. The stream carries no
 * field names, so Write and Read(reader, c) must always change together.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaEnemyEntity : ES2Type
{ 
  public ES2UserType_TelriniaEnemyEntity() : base(typeof(Telrinia.EnemyEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.EnemyEntity)obj;
                writer.Write<System.String>(data.Id);
                writer.Write<System.Single>(data.SumInHomeSeconds);
                writer.Write<System.Single>(data.Hp);
                writer.Write<Telrinia.EnemyEntityState>(data.State);
                writer.Write<System.Int32>(data.MapPositionIndex);
                writer.Write<System.Int32>(data.BattleCount);
                writer.Write<System.Int32>(data.EnemyTypeValue);
  }

  public override object Read(ES2Reader reader)
  {
    // NewInstanceForEs2 supplies the empty object, and the overload below fills it from the
    // stream.
    var instance = Telrinia.EnemyEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.EnemyEntity)c;
                // The two floats and the three ints are told apart only by their position in the
                // stream. Moving one write without moving the matching read would load, for
                // example, Hp into SumInHomeSeconds.
                instance.Id = reader.Read<System.String>();
                instance.SumInHomeSeconds = reader.Read<System.Single>();
                instance.Hp = reader.Read<System.Single>();
                instance.State = reader.Read<Telrinia.EnemyEntityState>();
                instance.MapPositionIndex = reader.Read<System.Int32>();
                instance.BattleCount = reader.Read<System.Int32>();
                instance.EnemyTypeValue = reader.Read<System.Int32>();
  }
}
