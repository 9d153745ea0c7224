/*
 * Resolves combat between a character and an enemy. AttackEnemy pairs them and marks both as
 * fighting. Battle is then called for each time step to trade damage scaled by runSeconds and to
 * hand out rewards on a kill, and StopAttacking ends the pairing. The enemy's BattleCount, raised
 * once for each accepted attack, makes it escape from its third engagement on when a fight is
 * stopped or the character dies. CanDraggingBattle and GetNeedAttackCount only read state to
 * predict outcomes.
 */
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class BattleModel
    {

        /// <summary>
        /// Returns true only when the character would defeat the enemy strictly faster than the
        /// enemy defeats it. For example, enemy Hp 100 against 10/s takes 10s, and character Hp 50
        /// against 4/s takes 12.5s, so 12.5 &gt; 10 gives true; a tie gives false.
        /// </summary>
        public static bool CanDraggingBattle(CharacterEntityModel characterModel, EnemyEntityModel enemyModel)
        {
            if (!enemyModel.GetEnemyType().AcceptDraggingBattle)
            {
                return false;
            }

            //戦闘力でGoが出なかったらブロック
            var myNeedWinSeconds =
                enemyModel.Hp / CharacterAbilityModel.CalcAttackPowerPerSeconds(characterModel, enemyModel);
            // The enemy side uses its raw AttackPowerPerSeconds while the character side uses the
            // ability-adjusted attack, matching how Battle deals damage each step.
            var enemyNeedWinSeconds = characterModel.Hp / enemyModel.AttackPowerPerSeconds();

            if (enemyNeedWinSeconds <= myNeedWinSeconds)
            {
                return false;
            }
            return true;
        }
        public static bool AttackEnemy(CharacterEntityModel characterModel, EnemyEntityModel enemyModel)
        {
            //攻撃できないやつだったら弾く
            if (!characterModel.CanAttackEnemy())
            {
                return false;
            }
            if (!enemyModel.CanAcceptAttack())
            {
                return false;
            }

            // Moves the character onto the enemy's map position and links the two by enemy id;
            // Battle and StopAttacking find the target again through AttackingEnemyId.
            characterModel.MapPositionIndexSubject = enemyModel.MapPositionIndex;
            characterModel.State = CharacterEntityState.ATTACKING;
            characterModel.AttackingEnemyId = enemyModel.GetId();
            // Each accepted attack counts toward the BattleCount threshold of 3 that StopAttacking
            // and Battle check before making the enemy escape.
            enemyModel.AddBattleCount();
            enemyModel.State = EnemyEntityState.ACCEPT_ATTACKING;

            if (TutorialModel.IsInTutorial())
            {
                TutorialModel.HookAttackEnemy();
            }
            return true;
        }



        /// <summary>
        /// Uses the character's base attack without ability multipliers and truncates toward zero,
        /// e.g. enemy Hp 95, attack 10/s and runSeconds 1 give 9.5, which returns 9.
        /// </summary>
        public static int GetNeedAttackCount(CharacterEntityModel characterModel, float runSeconds)
        {
            var attackEnemy = EntityModelRepository.GetMapEntityModel().GetAttackingEnemyModel(characterModel);
            //1秒当たりのダメージ量で終えるには何秒必要か
            //敵Hp =  キャラ攻撃力 * 必要秒数　

            // 必要秒数　=　敵Hp / キャラ攻撃力
            return (int)(attackEnemy.Hp / (characterModel.AttackPowerPerSeconds() * runSeconds));
        }

        public static void StopAttacking(CharacterEntityModel characterModel)
        {
            //攻撃してないやつだったら弾く
            if (string.IsNullOrEmpty(characterModel.AttackingEnemyId))
            {
                return;
            }
            var enemyModel = EntityModelRepository.GetMapEntityModel().GetAttackingEnemyModel(characterModel);
            // Returns without changing anything when the linked enemy is gone or already dead, so
            // the character keeps its AttackingEnemyId.
            if (enemyModel == null || enemyModel.IsDead())
            {
                return;
            }

            characterModel.StopAttacking();
            enemyModel.StopAttacking();

            //かなり攻撃されたらエスケープ
            //ちょうど3回目をエスケープする
            if (enemyModel.GetEntity().BattleCount >= 3)
            {
                enemyModel.Escape();
            }
        }

        //runSeconds : 時間 ... 量の調整とかに使って。
        //isBackgroundBattle : trueは放置画面の裏で勝手に戦ってる時の処理
        public static void Battle(CharacterEntityModel characterModel, float runSeconds, bool isBackgroundBattle)
        {
            //攻撃してないやつだったら弾く
            if (string.IsNullOrEmpty(characterModel.AttackingEnemyId))
            {
                return;
            }

            var enemyModel = EntityModelRepository.GetMapEntityModel().GetAttackingEnemyModel(characterModel);
            if (enemyModel == null || enemyModel.IsDead())
            {
                return;
            }

            //敵モデルにダメージ
            enemyModel.Damage(CharacterAbilityModel.CalcAttackPowerPerSeconds(characterModel, enemyModel) * runSeconds);

            // The enemy has already taken this step's damage, so an enemy killed now deals nothing
            // back. On a kill the character gains the enemy's experience times the party
            // experience multiplier, truncated to int (15 × 1.1 = 16.5 gives 16), and the enemy's
            // money is scaled by this character's money multiplier.
            if (enemyModel.IsDead())
            {
                Debug.Log("killed enemey!" + enemyModel.GetId());
                //裏で行われた戦闘は統計をとる
                if (isBackgroundBattle)
                {
                    EntityModelRepository.GetLogEntityModel().AddKilledCount();
                    EntityModelRepository.GetLogEntityModel().IncrementCharacterKilledCount(characterModel.GetId());
                }
                //キャラクターモデル勝利
                characterModel.Win((int)(enemyModel.GetExp() * CharacterAbilityModel.CalcExpUpValue()));

                //敵のモデル死亡
                enemyModel.Dead(CharacterAbilityModel.CalcMoneyUpValue(characterModel));

                //ボスメーター
                EntityModelRepository.GetBossMeterEntityModel().KilledEnemy();

                //ボスを倒したらHP回復
                //マイチキンの場合次のマップが開く
                var mapType = EntityModelRepository.GetPlayerEntityModel().GetMapType();
                var bossMasterData = mapType.GetBossEnemeyType();
                // Only a kill of the current map's boss restores boss HP and opens the next map;
                // ordinary kills only feed the boss meter.
                if (enemyModel.GetEntity().EnemyTypeValue == bossMasterData.Value)
                {
                    EntityModelRepository.GetMapEntityModel().RecoverBossHP();
                    EntityModelRepository.GetPlayerEntityModel().OpenNextMap();
                }
            }
            else
            {
                //キャラクターモデルにダメージ
                characterModel.Damage(enemyModel.AttackPowerPerSeconds() * runSeconds);

                //殺されたらそれはもうダメージを受けるのではなく、死んでいる。
                if (characterModel.IsDead())
                {
                    //キャラクターの死
                    characterModel.Dead();
                    //敵とのバトルの終了
                    enemyModel.Win();
                    //かなり攻撃されたらエスケープ 
                    if (enemyModel.GetEntity().BattleCount >= 3)
                    {
                        enemyModel.Escape();
                    }

                    if (TutorialModel.GetCurrentTutorialStatus() == TutorialStatus.NowCharacterBossBattle)
                    {
                        //殺されると逃げられない予定だったけど、チュートリアルなので強制的に逃げさせる
                        enemyModel.ForceEscape();
                    }
                }
            }
        }
    }
}
