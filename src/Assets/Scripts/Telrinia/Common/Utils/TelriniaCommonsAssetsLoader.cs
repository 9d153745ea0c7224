/*
 * Loads assets from one AssetBundle file under StreamingAssets, which is opened once when the
 * class is first used. Each static method builds an asset path under "assets/assetbundleresources"
 * and starts an async load request. The caller waits on the request and reads its asset, or all
 * its sub-assets for sprite sheets.
 */
using UnityEngine;

namespace Telrinia {

    public class TelriniaCommonsAssetsLoader {

        /// <summary>
        /// Static field initialisers run in textual order, so this constructor runs before
        /// assetBundleResourcesPath is assigned; the constructor must not use that field.
        /// </summary>
        private static TelriniaCommonsAssetsLoader _instance = new TelriniaCommonsAssetsLoader();

        static readonly string assetBundleResourcesPath = "assets/assetbundleresources";

        AssetBundle commonsAssetBundle;

        private TelriniaCommonsAssetsLoader() {
            // The bundle is opened synchronously and kept open for the life of the process; every
            // loader method reads from this one bundle.
            commonsAssetBundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/AssetBundle/Android/telriniacommons");
        }

        public static AssetBundleRequest LoadAsyncCharacterPrefab() {
            return _instance.commonsAssetBundle.LoadAssetAsync(assetBundleResourcesPath + "/prefabs/character.prefab");
        }

        public static AssetBundleRequest LoadAsyncEnemyPrefab() {
            return _instance.commonsAssetBundle.LoadAssetAsync(assetBundleResourcesPath + "/prefabs/enemy.prefab");
        }

        /// <summary>
        /// The incoming value is first passed through EnemyMasterTypeMethods.GetSpriteValue, and
        /// the resulting number picks the sprite sheet. The sheets follow a pattern of three values
        /// then one value, for example 7 gives "6-8.png" and 9 gives "9.png". A value outside 1 to
        /// 33 leaves fileName empty, so the path ends in "/enemy/sprites/.png".
        /// </summary>
        public static AssetBundleRequest LoadAsyncEnemySprites(int enemyTypeValue) {
            enemyTypeValue = EnemyMasterTypeMethods.GetSpriteValue((EnemyMasterType)enemyTypeValue);
            string fileName = string.Empty;
            if (enemyTypeValue >= 1 && enemyTypeValue <= 4) {
                fileName = "1-4";
            }
            else if (enemyTypeValue >= 5 && enemyTypeValue <= 5) {
                fileName = "5";
            }
            else if (enemyTypeValue >= 6 && enemyTypeValue <= 8) {
                fileName = "6-8";
            }
            else if (enemyTypeValue >= 9 && enemyTypeValue <= 9) {
                fileName = "9";
            }
            else if (enemyTypeValue >= 10 && enemyTypeValue <= 12) {
                fileName = "10-12";
            }
            else if (enemyTypeValue >= 13 && enemyTypeValue <= 13) {
                fileName = "13";
            }
            else if (enemyTypeValue >= 14 && enemyTypeValue <= 16) {
                fileName = "14-16";
            }
            else if (enemyTypeValue >= 17 && enemyTypeValue <= 17) {
                fileName = "17";
            }
            else if (enemyTypeValue >= 18 && enemyTypeValue <= 20) {
                fileName = "18-20";
            }
            else if (enemyTypeValue >= 21 && enemyTypeValue <= 21) {
                fileName = "21";
            }
            else if (enemyTypeValue >= 22 && enemyTypeValue <= 24) {
                fileName = "22-24";
            }
            else if (enemyTypeValue >= 25 && enemyTypeValue <= 25) {
                fileName = "25";
            }
            else if (enemyTypeValue >= 26 && enemyTypeValue <= 28) {
                fileName = "26-28";
            }
            else if (enemyTypeValue >= 29 && enemyTypeValue <= 29) {
                fileName = "29";
            }
            else if (enemyTypeValue >= 30 && enemyTypeValue <= 32) {
                fileName = "30-32";
            }
            else if (enemyTypeValue >= 33 && enemyTypeValue <= 33) {
                fileName = "33";
            }
            // Loading with sub-assets returns every Sprite sliced from the sheet, not only the
            // main asset.
            return _instance.commonsAssetBundle.LoadAssetWithSubAssetsAsync<Sprite>(assetBundleResourcesPath + "/enemy/sprites/" + fileName + ".png");
        }

        public static AssetBundleRequest LoadAsyncCharacterAnimatorController(CharacterMasterType characterTypeValue) {
            // The enum is cast to its integer, so the character folder is named by its number, for
            // example ".../Character/3/AnimeController.controller".
            return _instance.commonsAssetBundle.LoadAssetAsync<RuntimeAnimatorController>(assetBundleResourcesPath + "/Character/" + (int)characterTypeValue + "/AnimeController.controller");
        }

        public static AssetBundleRequest LoadAsyncCharacterPoseSprites(CharacterMasterType characterTypeValue) {
            string fileName = assetBundleResourcesPath + "/character/" + (int)characterTypeValue + "/poses.png";
            return _instance.commonsAssetBundle.LoadAssetWithSubAssetsAsync<Sprite>(fileName);
        }

        /// <summary>
        /// The path is the same for every itemTypeValue, so every call loads the same items sheet
        /// with all its sub-sprites.
        /// </summary>
        public static AssetBundleRequest LoadAsyncItemSprites(int itemTypeValue) {
            string fileName = assetBundleResourcesPath + "/item/sprites/items.png";
            return _instance.commonsAssetBundle.LoadAssetWithSubAssetsAsync<Sprite>(fileName);
        }

        public static AssetBundleRequest LoadAsyncMapSprite(MapMasterType mapTypeValue) {
            // The map sprite file is named by the integer from mapTypeValue.ToIntValue().
            string fileName = assetBundleResourcesPath + "/map/sprites/" + mapTypeValue.ToIntValue() + ".png";
            return _instance.commonsAssetBundle.LoadAssetAsync<Sprite>(fileName);
        }

        /// <summary>
        /// Map moving-point sprites and map object sprites share the same folder, so both methods
        /// resolve a given name to the same file.
        /// </summary>
        public static AssetBundleRequest LoadAsyncMapMovingPointSprite(string spriteName) {
            string fileName = assetBundleResourcesPath + "/map/sprites/" + spriteName + ".png";
            return _instance.commonsAssetBundle.LoadAssetAsync<Sprite>(fileName);
        }

        public static AssetBundleRequest LoadAsyncMapObjectSprite(string spriteName) {
            string fileName = assetBundleResourcesPath + "/map/sprites/" + spriteName + ".png";
            return _instance.commonsAssetBundle.LoadAssetAsync<Sprite>(fileName);
        }

        public static AssetBundleRequest LoadAsyncOpeningImage(string spriteName) {
            string fileName = assetBundleResourcesPath + "/opening/manga/" + spriteName + ".png";
            return _instance.commonsAssetBundle.LoadAssetAsync<Sprite>(fileName);
        }

        /// <summary>
        /// The BGM name must match an .mp3 file under the bundle's audio folder.
        /// </summary>
        public static AssetBundleRequest LoadAsyncBGM(string bgmName) {
            string fileName = assetBundleResourcesPath + "/audio/" + bgmName + ".mp3";
            return _instance.commonsAssetBundle.LoadAssetAsync<AudioClip>(fileName);
        }

        public static AssetBundleRequest LoadAsyncPhotoQuestHeaderSprite(string spriteName) {
            string fileName = assetBundleResourcesPath + "/photoquest/sprites/" + spriteName + ".png";
            return _instance.commonsAssetBundle.LoadAssetAsync<Sprite>(fileName);
        }

        public static AssetBundleRequest LoadAsyncPhotoQuestSprite(string spriteName) {
            string fileName = assetBundleResourcesPath + "/photoquest/sprites/questsprites/" + spriteName + ".png";
            return _instance.commonsAssetBundle.LoadAssetAsync<Sprite>(fileName);
        }

        public static AssetBundleRequest LoadAsyncEnemyBullet(string spriteName) {
            string fileName = assetBundleResourcesPath + "/enemy/sprites/bulletsprites/" + spriteName + ".png";
            return _instance.commonsAssetBundle.LoadAssetAsync<Sprite>(fileName);
        }
    }
}
