using UnityEngine;

//
// レンダラーのソーティングレイヤーの名前と番号を指定するクラス
//
[ExecuteInEditMode, RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour
{
    // ソーティングレイヤーの名前
    [SerializeField, SortingLayer]
    private string layerName = "Default";

    // ソーティングレイヤーの番号
    [SerializeField]
    private int orderInLayer;

    private Renderer _renderer;

    // ソーティングレイヤーの名前からIDを取得する
    public static int NameToID(string name)
    {
        // Qualified because this class's own name hides UnityEngine.SortingLayer.
        return UnityEngine.SortingLayer.NameToID(name);
    }

    void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    /// <summary>
    /// Applies values edited in the Inspector to the renderers straight away, in edit mode too.
    /// </summary>
    void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }


    // ソーティングレイヤーの名前
    public string LayerName
    {
        get
        {
            return layerName;
        }

        set
        {
            layerName = value;

            // Sets every Renderer on this GameObject, not only the first one and not those on
            // child objects.
            foreach(Renderer renderer in GetComponents<Renderer>())
            {
                renderer.sortingLayerName = layerName;
            }
        }
    }


    // ソーティングレイヤーの番号
    public int OrderInLayer
    {
        get
        {
            return orderInLayer;
        }

        set
        {
            orderInLayer = value;

            foreach(Renderer renderer in GetComponents<Renderer>())
            {
                renderer.sortingOrder = orderInLayer;
            }
        }
    }
}


//
// ソーティングレイヤーのドロップダウンリストを有効にするための属性
//
class SortingLayerAttribute : PropertyAttribute
{

}
