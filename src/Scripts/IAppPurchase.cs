/*
 * In-app purchase contract: handles a buy-button click per product type and exposes busy, button,
 * pending and error state as UniRx streams.
 */
using System;
using UniRx;
namespace Telrinia
{
public interface IAppPurchase
{
	AppPurchaseHookOnClickBuyButtonResult HookOnClickBuyButton(AppPurchaseProductType productType);
	IObservable<bool> GetNowRequestingBehaviorObservable();
	BehaviorSubject<bool> GetButtonInteractiveRxProperty();
	IObservable<bool> GetPendingProductExistsBehaviorObservable();
	IObservable<AppPurchaseErrorType> GetAppPurchaseErrorObserable();
	void ProcessPendingPurchaseIfNeeds();
}
}
