/*
 * Serializes PlayerEntity as the last update time, the map type, the item id set, a float and an
 * int counter, and two int sets. Read assigns each property in the same order on either a supplied
 * instance or one created by NewInstanceForEs2.
 */
using System;
using UnityEngine;
using Telrinia;

public class ES2UserType_TelriniaPlayerEntity : ES2Type
{ 
  public ES2UserType_TelriniaPlayerEntity() : base(typeof(Telrinia.PlayerEntity)){}

  public override void Write(object obj, ES2Writer writer)
  {
   	var data = (Telrinia.PlayerEntity)obj;
                writer.Write<System.DateTime>(data.LastUpdateDateTime);
                writer.Write<Telrinia.MapMasterType>(data.MapTypeValue);
                writer.Write<System.String>(data.ItemIds);
                writer.Write<System.Single>(data.PowerStoneHp);
                writer.Write<System.Int32>(data.CharacterRecoveryCountByVideoReward);
                writer.Write<System.Int32>(data.ApiSentResolvedQuests);
                writer.Write<System.Int32>(data.ApiSentConsumedPaidItemIds);
  }

  public override object Read(ES2Reader reader)
  {
    var instance = Telrinia.PlayerEntity.NewInstanceForEs2();
    Read(reader, instance);
    return instance;
  }

  public override void Read(ES2Reader reader, object c)
  {
    var instance = (Telrinia.PlayerEntity)c;
                instance.LastUpdateDateTime = reader.Read<System.DateTime>();
                instance.MapTypeValue = reader.Read<Telrinia.MapMasterType>();
                // ItemIds, ApiSentResolvedQuests and ApiSentConsumedPaidItemIds all come back
                // through ReadHashSet. Each matching write must therefore produce what ReadHashSet
                // consumes, and each must sit at the same position in both methods.
                instance.ItemIds = reader.ReadHashSet<System.String>();
                instance.PowerStoneHp = reader.Read<System.Single>();
                instance.CharacterRecoveryCountByVideoReward = reader.Read<System.Int32>();
                // The last two values are both int sets, so only their order distinguishes
                // resolved quests from consumed item ids.
                instance.ApiSentResolvedQuests = reader.ReadHashSet<System.Int32>();
                instance.ApiSentConsumedPaidItemIds = reader.ReadHashSet<System.Int32>();
  }
}
