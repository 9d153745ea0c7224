/*
 * Shows and hides the overlay canvas root. It owns a public disposable bag for subscriptions that
 * should live only while the canvas is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace OverlayInterface
{
    public interface IUIOverlays
    {
        void Hide();
    }
}

namespace Telrinia
{
    public class UIOverlaysController : MonoBehaviour
    {
        public CompositeDisposable DisposableBag = new CompositeDisposable();

        public void ShowCanvas()
        {
            gameObject.SetActive(true);
        }

        public void HideCanvas()
        {
            // Every subscription added to the bag is disposed before hiding. ShowCanvas does not
            // renew the bag.
            RenewDisposableBag();
            gameObject.SetActive(false);
        }

        private void RenewDisposableBag()
        {
            this.DisposableBag.Dispose();
            this.DisposableBag = new CompositeDisposable();
        }
    }
}
