/*
 * Keeps one persistent debug object across scene loads and, on each GUI pass, draws the profiler's
 * used heap size in kilobytes in a box near the top-left corner. The first instance becomes the
 * shared one that GetInstance returns. Any later copy destroys its own GameObject.
 */
using UnityEngine;

//! デバック用のメモリ表示クラス
public class DebugDispMemory : MonoBehaviour
{
    //! コンストラクタ
    public DebugDispMemory()
    {
    }
    static DebugDispMemory s_instance = null;
    public static DebugDispMemory GetInstance()
    {
        return s_instance;
    }
    
    //! アプリケーション初期化
    void Awake()
    {
        // インスタンスが無い場合
        if( s_instance == null )
        {
            // 自分をインスタンスにする
            s_instance = this;
            // シーン遷移で消えないようにする
            DontDestroyOnLoad(gameObject);
        }
        // インスタンスが既にある場合
        else if( this != s_instance )
        {
            // 二つ目以降なら削除する
            Destroy(gameObject);
        }

        Profiler.enabled = true;
    }

    //! Use this for initialization
    void Start ()
    {
        Profiler.enabled = true;
    }
    
    // Update is called once per frame
    void Update ()
    {
    }

    //! 描画
    void OnGUI () {
        float screen_width  = (float)Screen.width;
        float screen_height = (float)Screen.height;

        // The 10-pixel offset is defined for an 854x480 layout and scaled on each axis; on a
        // 1708x960 screen both offsets become 20.
        float adj_offset_x = (screen_width * 10.0f) / 854.0f;
        float adj_offset_y = (screen_height * 10.0f) / 480.0f;
        Rect rect = new Rect(adj_offset_x, adj_offset_y, 200f, 25f);

        // Dividing the byte count by 1024 with integer division gives whole kilobytes, so 5000
        // bytes shows as 4.
        GUI.Box(rect, "UsedHeapSize(KByte):" + Profiler.usedHeapSize/1024);
    }
}
