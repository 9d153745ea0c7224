// Stand-in for the FadeManager asset: a self-creating, scene-surviving object whose LoadScene(name,
// interval) fades out for `interval` seconds of game time, loads the scene, then fades back in for
// the same time. Nothing is drawn; the fade level is kept in FadeAlpha.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeManager : MonoBehaviour
{
    private static FadeManager _instance;

    // Every scene load asked of the fader, in order.
    public static readonly List<string> RequestedScenes = new List<string>();

    public static FadeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (FadeManager)FindObjectOfType(typeof(FadeManager));
                if (_instance == null)
                {
                    _instance = new GameObject("FadeManager").AddComponent<FadeManager>();
                }
            }
            return _instance;
        }
    }

    // 0 = scene fully visible, 1 = fully covered.
    public float FadeAlpha { get; private set; }

    public bool IsFading { get; private set; }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(string scene, float interval)
    {
        RequestedScenes.Add(scene);
        StartCoroutine(TransScene(scene, interval));
    }

    private IEnumerator TransScene(string scene, float interval)
    {
        IsFading = true;
        var time = 0f;
        while (time < interval)
        {
            yield return null;
            time += Time.deltaTime;
            FadeAlpha = System.Math.Min(1f, time / interval);
        }
        FadeAlpha = 1f;

        SceneManager.LoadScene(scene);

        time = 0f;
        while (time < interval)
        {
            yield return null;
            time += Time.deltaTime;
            FadeAlpha = System.Math.Max(0f, 1f - time / interval);
        }
        FadeAlpha = 0f;
        IsFading = false;
    }
}
