/*
 * Holds one process-wide writer over the player core entity and mirrors god money and gacha points
 * as BehaviorSubjects. Any value pushed into a subject is written back to the current entity with
 * a save request, and the other members pass straight through to the writer. ReSetUpEntity swaps
 * in another entity while keeping the subjects and their subscribers.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UniRx;

namespace Telrinia
{
    public class PlayerCoreEntityModel
    {
        public static readonly PlayerCoreEntityModel Instance = new PlayerCoreEntityModel();

        private IPlayerCoreEntityAccessorWritable _entityAccessor;
        /// <summary>
        /// While true, values pushed into the subjects still reach subscribers but are not written
        /// to the entity.
        /// </summary>
        private bool _blockEntityRxUpdate;

        public readonly BehaviorSubject<int> GodMoneyRxProperty;
        public readonly BehaviorSubject<int> GachaPointRxProperty;

        private PlayerCoreEntityModel()
        {
            this._entityAccessor = PlayerCoreEntityAccessor.NewWriter(EntityRepository.Instance.GetPlayerCoreEntity());
            this.GodMoneyRxProperty = new BehaviorSubject<int>(this._entityAccessor.GetGodMoney());
            this.GachaPointRxProperty = new BehaviorSubject<int>(this._entityAccessor.GetGachaPoint());
            // A BehaviorSubject sends its current value to each new subscriber at once, so these
            // subscriptions immediately write the seed values back and ask for a save.
            this.GodMoneyRxProperty.Where(x => !this._blockEntityRxUpdate)
                .Subscribe(x => { this._entityAccessor.SetGodMoney(x); });
            this.GachaPointRxProperty.Where(x => !this._blockEntityRxUpdate)
                .Subscribe(x => { this._entityAccessor.SetGachaPoint(x); });
        }

        public void ReSetUpEntity(IPlayerCoreEntityAccessorWritable playerCoreEntityWriter)
        {
            // The flag goes up before the new values are pushed so they are not written into the
            // old entity, and the accessor is swapped only afterwards; no save request is made for
            // the new entity here.
            this._blockEntityRxUpdate = true;
            this.GodMoneyRxProperty.OnNext(playerCoreEntityWriter.GetGodMoney());
            this.GachaPointRxProperty.OnNext(playerCoreEntityWriter.GetGachaPoint());
            this._entityAccessor = playerCoreEntityWriter;
            this._blockEntityRxUpdate = false;
        }

        public HashSet<int> GetResolvedQuestSetCopied()
        {
            return this._entityAccessor.GetResolvedQuestSetCopied();
        }

        public IDictionary<int, string> GetPhotoQuestIdToPhotographedFileNameMapCopied()
        {
            return this._entityAccessor.GetPhotoQuestIdToPhotographedFileNameMapCopied();
        }

        public void AddResolvedQuestSet(int photoQuestId, [CanBeNull] string fileName)
        {
            this._entityAccessor.AddResolvedQuestId(photoQuestId, fileName);
        }

        public void AddOpenedMap(MapMasterType mapMasterType)
        {
            this._entityAccessor.AddOpenedMap(mapMasterType);
        }

        public bool IsOpenedMap(MapMasterType type)
        {
            return this._entityAccessor.GetOpenedMapSetCopied().Contains(type);
        }

        public void SetCharacterLevel(CharacterEntity characterEntity)
        {
            this._entityAccessor.SetCharacterLevel(characterEntity.Id, characterEntity.Level);
        }

        public IPlayerCoreEntityAccessorWritable GetEntityWriter()
        {
            return this._entityAccessor;
        }
    }
}
