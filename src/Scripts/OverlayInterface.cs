namespace Telrinia
{
public static class OverlayInterface
{
	public interface IUIOverlays
	{
		void Hide();
	}
	public interface ITutorialArrowOverlay : OverlayInterface.IUIOverlays
	{
		void Show(float x, float y);
	}
	public interface ITutorialTextOverlay : OverlayInterface.IUIOverlays
	{
		void Show(string text, float x, float y);
	}
	public interface ILoadingOverlay : OverlayInterface.IUIOverlays
	{
		void Show(bool screenLock, bool dimBackground, bool showIndicator);
	}
}
}
