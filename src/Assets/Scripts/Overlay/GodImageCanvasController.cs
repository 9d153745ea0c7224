/*
 * Plays a god character overlay that speaks a queue of lines, one line per tap. Show stores the
 * lines and returns a cold observable. On subscription it waits one frame, resets the completion
 * subject, activates the overlay with the first line, and triggers the Enter animation after
 * animationDelayTime. Animation events then call OnShowAnimationCompleted, which enables tapping
 * after tapDelayTime, and OnHideAnimationCompleted, which hides the overlay and emits true. A
 * later Show emits false to any earlier caller still waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace OverlayInterface
{
    public interface IGodImageOverlay
    {
        /// <summary>
        /// In GodImageCanvasController both overloads yield true when the Bye animation finishes
        /// and false when a newer Show replaces the wait. Calls through this interface must pass
        /// every argument, because the defaults exist only on the class.
        /// </summary>
        IObservable<bool> Show(List<string> textList, float animationDelayTime, float tapDelayTime);

        IObservable<bool> Show(string text, float animationDelayTime, float tapDelayTime);
    }
}

namespace Telrinia
{
    public class GodImageCanvasController : MonoBehaviour, OverlayInterface.IGodImageOverlay,
        OverlayInterface.IUIOverlays
    {
        /// <summary>タップでゴッドから発言する用画面イメージ</summary>
        public GameObject ImageBoard;

        /// <summary>ゴッド軍団画像</summary>
        public GameObject GodImage;

        private Text GodText
        {
            get { return GodImage.GetComponentInChildren<Text>(); }
        }

        ///<summary>Animator</summary>
        private Animator animator;

        /// <summary>
        /// Replaced by each subscription to a Show observable, and read when the Enter animation
        /// completes.
        /// </summary>
        private float _tapDelayTime = 0.5f;
        private List<string> _godSayList = new List<string>();

        /// <summary>このイベントが一度でも発行されたら、Hide or _animationCompletionEvent.Disposeしないといけない</summary>
        private Subject<bool> _animationCompletionEvent = new Subject<bool>();

        void Start()
        {
            animator = GodImage.GetComponent<Animator>();

            //ImageBoardをタップした時の処理
            ImageBoard.GetComponent<Button>()
                .OnClickAsObservable()
                .ThrottleFirst(TimeSpan.FromSeconds(1))
                .Subscribe(_ =>
                {
                    //もしリストが１個以上あったら、
                    if (_godSayList.Count >= 1)
                    {
                        // Example: with lines [a, b] and a shown, the first tap removes a and
                        // shows b. The next tap removes b, empties the list and starts the Bye
                        // animation. ThrottleFirst drops taps within one second of the last
                        // accepted one.
                        _godSayList.RemoveAt(0); //１個削除して次のを表示する。
                    }

                    if (_godSayList.Count == 0)
                    {
                        //if _godSayList List is None,
                        HideImage(); //Hide image
                    }
                    else
                    {
                        //1つ以上あったら、
                        GodText.text = _godSayList[0]; //それを表示
                    }
                })
                .AddTo(gameObject);
        }

        /// <summary>
        /// Nothing is shown until the returned observable is subscribed. The list must hold at
        /// least one line, because the first line is read by index when the overlay appears.
        /// </summary>
        public IObservable<bool> Show(List<string> textList, float animationDelayTime = 1f, float tapDelayTime = 1f)
        {
            _godSayList.Clear();
            _godSayList.AddRange(textList);

            return GetShowObservale(animationDelayTime, tapDelayTime);
        }

        public IObservable<bool> Show(string text, float animationDelayTime = 1f, float tapDelayTime = 1f)
        {
            _godSayList.Clear();
            _godSayList.Add(text);

            return GetShowObservale(animationDelayTime, tapDelayTime);
        }

        private IObservable<bool> GetShowObservale(float animationDelayTime = 1f, float tapDelayTime = 1f)
        {
            // TimerFrame(1) delays setup by one frame. The completion subject is renewed inside Do
            // before SelectMany reads the field, so the caller waits on the fresh subject.
            return Observable.TimerFrame(1)
                .Do(_ =>
                {
                    //初期化
                    RenewAnimationCompletionEvent();
                    _tapDelayTime = tapDelayTime;
                    ImageBoard.GetComponent<Button>().interactable = false; //createしたらタップさせない(アニメーション終わるまでタップはできない)

                    this.gameObject.SetActive(true);
                    GodText.text = _godSayList[0];

                    ImageBoard.GetComponent<Button>().interactable = false;

                    //animationDelayTime秒タイマー
                    Observable.Timer(TimeSpan.FromSeconds(animationDelayTime)).Take(1).Subscribe(x =>
                    {
                        animator.SetTrigger("Enter");
                    });
                })
                .SelectMany(_ => { return _animationCompletionEvent.First(); });
        }

        /// <summary>
        /// Animatorから呼ばれる
        /// </summary>
        public void OnShowAnimationCompleted()
        {
            // Tapping stays disabled until tapDelayTime seconds after the Enter animation ends, so
            // an early tap cannot skip the first line.
            Observable.Timer(TimeSpan.FromSeconds(_tapDelayTime)).Subscribe(_ =>
            {
                //最初のImageをTapできるのはtapDelayTime秒後になる
                ImageBoard.GetComponent<Button>().interactable = true;
            });
        }

        private void HideImage()
        {
            ImageBoard.GetComponent<Button>().interactable = false; //画像がなくなるときは出現中はタップさせない。
            animator.SetTrigger("Bye"); //Hideの為、Animation:ByeをTrigger設定して再生させる。（最後に Hide()関数 が呼ばれてSelfを非表示とする。）
        }

        /// <summary>
        /// Animatorから呼ばれる
        /// </summary>
        public void OnHideAnimationCompleted()
        {
            Hide();
            // The overlay is hidden first, then true is emitted to the waiting Show subscriber,
            // whose First then completes. The renewal after it leaves a clean subject for the next
            // Show.
            _animationCompletionEvent.OnNext(true);
            RenewAnimationCompletionEvent();
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>初期化</summary>
        private void RenewAnimationCompletionEvent()
        {
            _animationCompletionEvent.OnNext(false); //現在進行中のイベントをキャンセル
            _animationCompletionEvent.OnCompleted();
            _animationCompletionEvent.Dispose(); // あとは捨てる
            _animationCompletionEvent = new Subject<bool>(); // 1からイベント再定義をする。
            return;
        }
    }
}
