/*
 * Keeps a single instance alive across scene loads. The first Awake registers itself and is kept,
 * and any later copy destroys its own GameObject. GetInstance returns null until some Awake has
 * run.
 */
using UnityEngine;

public class QuitSaveBehaviour : MonoBehaviour
{
    //セーブ画面を表示するか
    private bool m_disp_window = false;
    public bool DispWindow
    {
        get { return m_disp_window; }
        set { m_disp_window = value; }
    }

	// Use this for initialization
	void Awake () {
        if (s_instance == null)
        { // 自分自身をインスタンスに設定し，破棄されないようにする
            s_instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (this != s_instance)//二つ目以降があれば破棄する
        {
            Destroy(this.gameObject);
            return;
        }
    }

    //インスタンス化されたオブジェクトを入れておく変数
    static QuitSaveBehaviour s_instance;

    void OnApplicationQuit() 
    {
    }
    
    public static QuitSaveBehaviour GetInstance() {
        return s_instance;
    }

}
