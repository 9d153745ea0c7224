/*
 * Groups the payload types that dialog controllers receive through IDialog.Show, each a plain
 * field holder filled in by the caller before the dialog opens.
 */
namespace  Telrinia {
    public static class DialogData
    {
        public class AlbumDialog
        {
            public string Path;
        }

        public class EnemyDetailDialog
        {
            public EnemyEntityModel EnemyEntityModel;
        }

        public class PlayerDetailDialog
        {
            public string UserId;
        }

        public class LevelupDialog
        {
            public CharacterEntityModel CharacterEntityModel;
            /// <summary>
            /// Its PoseName is used by LevelupDialogController to build the name of the animator
            /// bool it switches on.
            /// </summary>
            public CharacterPoseMasterType CharacterPoseMasterType;
        }

        public class ItemDetailDialog
        {
            public ItemType ItemType;
        }

        public class HelpDialog
        {
            public string HelpText;
        }

        public class GachaCharacterDialog
        {
            public CharacterMasterType CharacterMasterType;
        }
    }
}
