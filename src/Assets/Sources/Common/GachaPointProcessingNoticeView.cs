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
            var isInTutorialObservable = TutorialModel.GetIsInTutorialBehaviorObservable().Select(x => !x);
            var isInGachaPointProccessObservable = Telrinia.AppPurchase.GetNowPurchasingBehaviorObservable();
            isInTutorialObservable.CombineLatest(
                    isInGachaPointProccessObservable, (b1, b2) => b1 && b2
                ).ObserveOnMainThread().Subscribe(b =>
            {
                gameObject.SetActive(b);
            }).AddTo(gameObject);
        }
    }
}
