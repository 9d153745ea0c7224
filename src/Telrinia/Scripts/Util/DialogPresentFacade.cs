using System;
using UniRx;

namespace Telrinia
{
    public static class DialogPresentFacade
    {
        public static IObservable<RoomScenePhotoQuestAlertYesNoClickType> ShowRoomScenePhotoQuestDialog(
            RoomScenePhotoQuestAlertData data, bool dimBackground = false)
        {
            return Observable.Return(1)
                .DelayFrame(1)
                .ObserveOnMainThread()
                .SelectMany(_ =>
                    RoomScenePhotoQuestAlertCanvasRootController.GetControllerOnScene().ShowYesNo(data, dimBackground)
                );
        }

        public static IObservable<DialogClickType.YesNo> ShowRoomSceneAlbumDialog(string path, bool dimBackground = true)
        {
            var data = new DialogData.AlbumDialog {Path = path};
            return Observable.Return(1)
                .DelayFrame(1)
                .ObserveOnMainThread()
                .SelectMany(_ =>
                    RoomSceneComponentsController.FindRoomSceneUIPopupsController().AlbumDialogPresenter.Show(
                        data, dimBackground));
        }

        public static IObservable<DialogClickType.Yes> ShowRoomSceneEnemyDetailDialog(EnemyEntityModel model,
            bool dimBackground = true)
        {
            var data = new DialogData.EnemyDetailDialog {EnemyEntityModel = model};
            return Observable.Return(1)
                .DelayFrame(1)
                .ObserveOnMainThread()
                .SelectMany(_ =>
                    RoomSceneComponentsController.FindRoomSceneUIPopupsController().EnemyDetailDialogPresenter.Show(
                        data, dimBackground));
        }

        public static IObservable<DialogClickType.Yes> ShowRoomScenePlayerDetailDialog(bool dimBackground = true)
        {
            var userAuthData = PlayerModel.GetUserAuthData();
            if (userAuthData == null) return Observable.Empty<DialogClickType.Yes>();
            var data = new DialogData.PlayerDetailDialog {UserId = userAuthData.Value.Identify};
            return Observable.Return(1)
                .DelayFrame(1)
                .ObserveOnMainThread()
                .SelectMany(_ =>
                    RoomSceneComponentsController.FindRoomSceneUIPopupsController().PlayerDetailDialogPresenter.Show(
                        data, dimBackground));
        }

        public static IObservable<DialogClickType.YesNo> ShowAlbumSceneAlbumDialog(string path, bool dimBackground = true)
        {
            var data = new DialogData.AlbumDialog {Path = path};
            return Observable.Return(1)
                .DelayFrame(1)
                .ObserveOnMainThread()
                .SelectMany(_ =>
                    AlbumSceneComponentsController.FindAlbumSceneUIPopupsController().AlbumDialogPresenter.Show(data,
                        dimBackground));
        }

        public static IObservable<DialogClickType.Yes> ShowRoomSceneLevelupDialog(CharacterEntityModel model,
            CharacterPoseMasterType poseMasterType, bool dimBackground = true)
        {
            var data = new DialogData.LevelupDialog {CharacterEntityModel = model, CharacterPoseMasterType = poseMasterType};
            return Observable.Interval(TimeSpan.FromSeconds(3d))
                .Take(1)
                .ObserveOnMainThread()
                .SelectMany(_ =>
                    RoomSceneComponentsController.FindRoomSceneUIPopupsController().LevelupDialogPresenter.Show(data,
                        dimBackground));
        }

        public static IObservable<DialogClickType.Yes> ShowRoomSceneItemDetailDialog(ItemType itemType,
            bool dimBackground = true)
        {
            var data = new DialogData.ItemDetailDialog {ItemType = itemType};
            return Observable.Return(1)
                .DelayFrame(1)
                .ObserveOnMainThread()
                .SelectMany(_ =>
                    RoomSceneComponentsController.FindRoomSceneUIPopupsController().ItemDetailDialogPresenter.Show(
                        data, dimBackground));
        }

        public static IObservable<DialogClickType.Yes> ShowRoomHelpDialog(string helpText, bool dimBackground = true)
        {
            var data = new DialogData.HelpDialog { HelpText = helpText };
            return Observable.Return(1)
                .DelayFrame(1)
                .ObserveOnMainThread()
                .SelectMany(_ =>
                    RoomSceneComponentsController.FindRoomSceneUIPopupsController().HelpDialogPresenter.Show(
                        data, dimBackground));
        }
    }
}
