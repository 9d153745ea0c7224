/*
 * Saves the log entity, and on load returns the saved one only when both of its logs are present.
 * Otherwise it returns a fresh default log.
 */
using JetBrains.Annotations;

namespace Telrinia
{
public static class LogEntityStore
{
    private const string Es2SaveKey = "telrinia_ud/ed/LE";
    private const string Es2SaveTag = "LETAG";

    public static void SaveEntity([CanBeNull] LogEntity logEntity)
    {
        EasySave2Utils.SaveObject(logEntity, Es2SaveKey, Es2SaveTag);
    }

    [NotNull]
    public static LogEntity LoadEntity()
    {
        var loadEntity = EasySave2Utils.LoadObject<LogEntity>(Es2SaveKey, Es2SaveTag);
        if (loadEntity != null)
        {
            // A saved log missing either list is replaced whole rather than patched.
            var hasLog = loadEntity.CharacterLog != null && loadEntity.DropItemLog != null;
            if (hasLog)
            {
                return loadEntity;
            }
        }

        return LogEntity.NewDefaultInstance();
    }
}
}
