/*
 * Shows one comic page fetched over the network. LoadUrl downloads a JSON list of image URLs,
 * picks an index, downloads that image and sizes the RawImage to its aspect ratio. While loading,
 * the reload button is hidden and a loading screen is shown. On failure, the loading screen is
 * hidden and the button appears again so the user can retry.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Telrinia;

public class ComicSceneComicController : MonoBehaviour
{
    public Button ReloadButton;
    public RawImage CommicRawImage;

    private class ComicsInfo
    {
        public List<string> images;
    }
    /// <summary>
    /// The chosen image index is kept across reloads; -1 means nothing has been chosen yet.
    /// </summary>
    private int _comicImageIndex = -1;
    
    private string Url =
        "https://comics.example/public/api/comics/comic.json";

    void Start()
    {
        LoadUrl();
        
        ReloadButton.OnClickAsObservable().Subscribe(_ =>
        {
            LoadUrl();
        });
    }

    private void LoadUrl()
    {
        ReloadButton.gameObject.SetActive(false);
        LoadingScreenCanvasRootController.SetShowLoading(true);

        LoadUrl(texture =>
        {
            LoadingScreenCanvasRootController.SetShowLoading(false);

            // Height follows width by the aspect ratio. For example, an 800x1200 texture gives
            // 1.5, so a preferred width of 600 becomes a height of 900.
            var ratio = (float) texture.height / (float) texture.width;
            var layoutElement = CommicRawImage.GetComponent<LayoutElement>();
            layoutElement.preferredHeight = layoutElement.preferredWidth * ratio;

            CommicRawImage.texture = texture;
        }, () =>
        {
            LoadingScreenCanvasRootController.SetShowLoading(false);
            ReloadButton.gameObject.SetActive(true);
        });
    }
    
    private void LoadUrl(System.Action<Texture> successAction, System.Action failureAction)
    {
        ObservableWWW.Get(Url)
            .CatchIgnore((System.Exception ex) => failureAction.Invoke())
            .SelectMany(s =>
            {
                var comicsInfo = JsonUtils.FromJson<ComicsInfo>(s);
                // Throwing here sends an empty list to the failure callback through the following
                // CatchIgnore.
                if (comicsInfo.images.Count == 0)
                {
                    throw new System.Exception("comicsInfo.images must have contents");
                }
                // The earlier pick is kept if it is still inside the new list. Otherwise a random
                // index from 0 to Count-1 is chosen; for example, index 4 with only 3 images is
                // replaced.
                var alreadySetIndex = _comicImageIndex >= 0 && _comicImageIndex < comicsInfo.images.Count;
                if (!alreadySetIndex)
                {
                    var randomIndex = Random.Range(0, comicsInfo.images.Count);
                    _comicImageIndex = randomIndex;
                }
                
                var imageUrl = comicsInfo.images[_comicImageIndex];
                return ObservableWWW.GetWWW(imageUrl);
            })
            .CatchIgnore((System.Exception ex) => failureAction.Invoke())
            .Subscribe(www =>
            {
                // textureNonReadable gives a GPU-only texture, which is enough for display in the
                // RawImage.
                successAction.Invoke(www.textureNonReadable);
            });
    }

}
