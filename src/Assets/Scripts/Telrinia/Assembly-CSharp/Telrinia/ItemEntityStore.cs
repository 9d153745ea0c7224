/*
 * Saves the item entity list under its own save key and tag, and turns a null load into an empty
 * list, so LoadEntityList never returns null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Telrinia
{
public static class ItemEntityStore
{
    private const string Es2SaveKey = "telrinia_ud/ed/IEL";
    private const string Es2SaveTag = "IELTAG";

    public static void SaveEntityList([CanBeNull] List<ItemEntity> itemEntityList)
    {
        EasySave2Utils.SaveList(itemEntityList, Es2SaveKey, Es2SaveTag);
    }

    [NotNull]
    public static List<ItemEntity> LoadEntityList()
    {
        return EasySave2Utils.LoadList<ItemEntity>(Es2SaveKey, Es2SaveTag) ?? new List<ItemEntity>();
    }
}
}
