/*
 * Shows the purchase-in-progress indicator only while a purchase is running and no tutorial is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Telrinia;

namespace Telrinia
{
    /// <summary>
    /// 課金中のインジケータの表示制御
    /// 
    /// レアガチャチュートリアル中に表示がされてしまうので、チュートリアル中は表示しないよう制御する
    /// </summary>
    public class GachaPointProcessingNoticeView : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            var isOutOfTutorialObservable = TutorialModel.GetIsInTutorialBehaviorObservable().Select(x => !x);
            var isPurchasingObservable = Telrinia.AppPurchase.GetNowPurchasingBehaviorObservable();
            // Nothing is set until both streams have emitted at least once; after that, every
            // change in either one re-evaluates visibility.
            isOutOfTutorialObservable.CombineLatest(
                    isPurchasingObservable, (isOutOfTutorial, isPurchasing) => isOutOfTutorial && isPurchasing
                ).ObserveOnMainThread().Subscribe(b =>
            {
                gameObject.SetActive(b);
            }).AddTo(gameObject);
        }
    }
}
