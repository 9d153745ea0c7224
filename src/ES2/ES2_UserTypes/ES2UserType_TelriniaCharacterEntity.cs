/*
 * Serializes CharacterEntity for ES2 field by field. Write emits twelve values in a fixed order,
 * and Read(reader, c) reads them back in exactly that order into an existing object. The stream
 * carries no field names, so adding, removing or reordering a field must be done identically in
 * both methods. Otherwise every later field is read from the wrong bytes.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaCharacterEntity : ES2Type
{ 
  public ES2UserType_TelriniaCharacterEntity() : base(typeof(Telrinia.CharacterEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.CharacterEntity)obj;
                writer.Write<System.String>(data.Id);
                writer.Write<Telrinia.CharacterMasterType>(data.CharactertTypeValue);
                writer.Write<System.Int32>(data.Level);
                writer.Write<System.Single>(data.Hp);
                writer.Write<System.Single>(data.AttackPower);
                writer.Write<Telrinia.CharacterEntityState>(data.State);
                writer.Write<System.Int32>(data.MapPositionIndex);
                writer.Write<System.String>(data.attackingEnemyId);
                writer.Write<System.Int32>(data.Exp);
                writer.Write<System.String>(data.PoseName);
                writer.Write<System.Single>(data.StateRunSeconds);
                writer.Write<System.String>(data.ItemIds);
  }

  public override object Read(ES2Reader reader)
  {
    // Loading starts from the empty object returned by NewInstanceForEs2, then reuses the
    // assignment path of Read(reader, c). This way both Read overloads fill the same fields in the
    // same order.
    var instance = Telrinia.CharacterEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.CharacterEntity)c;
                instance.Id = reader.Read<System.String>();
                instance.CharactertTypeValue = reader.Read<Telrinia.CharacterMasterType>();
                instance.Level = reader.Read<System.Int32>();
                instance.Hp = reader.Read<System.Single>();
                instance.AttackPower = reader.Read<System.Single>();
                instance.State = reader.Read<Telrinia.CharacterEntityState>();
                instance.MapPositionIndex = reader.Read<System.Int32>();
                instance.attackingEnemyId = reader.Read<System.String>();
                instance.Exp = reader.Read<System.Int32>();
                instance.PoseName = reader.Read<System.String>();
                instance.StateRunSeconds = reader.Read<System.Single>();
                // ItemIds comes back through ReadHashSet, so whatever Write<string>(data.ItemIds)
                // emits must be in the layout ReadHashSet consumes. It is the last value in the
                // stream, so any new field must be written and read after it in both methods.
                instance.ItemIds = reader.ReadHashSet<System.String>();
  }
}
