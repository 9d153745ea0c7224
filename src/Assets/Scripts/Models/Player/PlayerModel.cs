/*
 * Reads player values: gacha points and god money from the player entity's reactive properties,
 * plus user auth data for display.
 */
namespace Telrinia {
    public static class PlayerModel {
        public static int GetGachaPoint() {
            return EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty.Value;
        }

        public static int GetGodMoney() {
            return EntityModelRepository.GetPlayerEntityModel().GodMoneyRxProperty.Value;
        }

        // ユーザー認証情報の取得（UserAuthDataが取れない場合はたんなるnew）
        public static UserAuthData? GetUserAuthData() {
            // Falls back to a value built from two empty strings, so the returned nullable always
            // has a value.
            UserAuthData? userAuthData = AuthManager.UserAuthDataForDisplay();
            return userAuthData.HasValue ? userAuthData.Value : new UserAuthData(string.Empty, string.Empty);
        }
    }
}
