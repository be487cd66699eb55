/*
 * Wraps a WebViewObject on its own GameObject so screens can create, place, show and script an
 * embedded web view. Awake picks a device pixel ratio from the screen dpi. InitWebView then
 * creates the view, optionally injects JavaScript and leaves the view hidden; until it has run,
 * the margin, visibility, URL and script methods return false. Each frame, Update hides the view
 * while a quick-save window or an error dialog is showing and shows it again once both close,
 * using m_b_quit_call to remember that the hide was automatic. FinalizeInner, run on destroy and
 * on application quit, removes the view.
 */
using UnityEngine;

// WebViewを取り扱うクラス
public class WebViewObjectAgent : MonoBehaviour
{
    //! メンバ変数
    //! 初期化に関するメンバ変数
    private bool    m_b_initialized = false;
    protected GameObject m_web_view_obj_game_obj;
    protected WebViewObject m_web_view_obj;

    //! WebView初期化済みフラグ
    private bool m_b_webview_initialized;
    //! 表示状態フラグ
    private bool m_b_visibillity;

    // レジューム画面起動時に自働で非表示にするため、呼出し時の状態を記録しておく
    private bool m_b_quit_call;

    // UI用webViewのマージン
    protected int m_margin_left;
    /// <summary>
    /// Together with the left value above, these are the last margins passed to the view, in screen
    /// pixels after any resolution adjustment, and they are read back through the Margin
    /// properties.
    /// </summary>
    protected int m_margin_top;
    protected int m_margin_right;
    protected int m_margin_bottom;	
    // マージン調整用のスケール値
    protected float m_margin_adj_scale = 1.0f;
    // dpiからpixcel補正値を算出
    protected float m_device_pixel_ratio = 1.0f;
    
    /// <summary>
    /// Density thresholds that Initialize compares with Screen.dpi to choose m_device_pixel_ratio.
    /// </summary>
    static int s_DENSITY_LARGEHIGH = 320;
    static int s_DENSITY_HIGH      = 240;
    static int s_DENSITY_MEDIUM    = 160;
    static int s_DENSITY_LOW       = 120;

    // マージンの基準の解像度
    protected float m_base_display_width  = 854.0f;
    /// <summary>
    /// Together with the width above, this defines the 854x480 layout that both
    /// resolution-adjusting margin methods scale from; a value of 0 or less makes them fall back to
    /// unscaled margins.
    /// </summary>
    protected float m_base_display_height = 480.0f;

    //! 初期化処理
    void Awake()
    {
        Initialize();
    }

    //! Use this for initialization
    void Start () {
    
    }
	
    //! Update is called once per frame
    void Update () {
        // クイックSAVE窓やエラー窓の表示中はwebviewを非表示にする
        // 窓の表示状態は外で管理されているので、その状態からwebviewの状態を制御する
        if ( ( QuitSaveBehaviour.GetInstance().DispWindow ) || ( ErrorDialog.ErrorDisp ) ) {
            // クイックルSAVE窓が表示された時に非表示にする
            // 通信エラー窓とクイックルSAVE窓が同時に表示されるケースがあるのでエラー優先で対応
            if ( ( !m_b_quit_call ) && ( GetVisibility() ) ) {
                // The view is hidden only if it was visible and not already hidden here, and the
                // flag records that this hide came from a dialog.
                SetVisibility( false );
                m_b_quit_call = true;
            }
        } else {
            // 状態フラグ、現在の状態もチェックして、明示的に切り替えられた場合は制御しない
            if ( ( m_b_quit_call ) && ( !GetVisibility() ) ) {
                // クイックルSAVE窓が閉じられた時に表示し直す
                SetVisibility( true );
                // The view is shown again only when this code hid it and it is still hidden, so a
                // view the caller showed or hid itself is left alone.
                m_b_quit_call = false;
            }
        }


    }
    
   //! 終了時の処理
    void OnDestroy()
    {
        // FinalizeInner clears its own flag, so whichever of this call and the quit call comes
        // second returns early.
        FinalizeInner();
    }

    //! アプリ終了時に呼ばれる
    void OnApplicationQuit()
    {
        FinalizeInner();
    }    
    
    /*! 初期化
        @param  none
        @retval none
    */
    public virtual void Initialize()
    {
        if(m_b_initialized){
            return ;
        }
        
        // WebView系初期化
        m_b_webview_initialized = false;
        
        //! dpiが取得できない場合は補正しない
        Debug.Log("[I] WebViewObjectAgent:Initialize() : dpi = " + Screen.dpi);
        // Screen.dpi is 0 when unknown, and the ratio then stays at 1.0.
        if(Screen.dpi != 0)
        {   
            // Traced examples: dpi 300 gives 2.0, or 1.5 at a width of 800; dpi 200 gives 1.5, or
            // 3.0 when either side is 960; dpi 140 gives 1.0, and dpi 100 gives 0.75.
            if(Screen.dpi > s_DENSITY_HIGH){
                m_device_pixel_ratio = 2.0f;
                if(Screen.width == 800)
                { m_device_pixel_ratio = 1.5f;}
            }else if((Screen.dpi <= s_DENSITY_HIGH) &&  (Screen.dpi > s_DENSITY_MEDIUM)){
                m_device_pixel_ratio = 1.5f;
                if((Screen.width == 960) || (Screen.height == 960))
                { m_device_pixel_ratio = 3.0f;}
            }else if((Screen.dpi <= s_DENSITY_MEDIUM) &&  (Screen.dpi > s_DENSITY_LOW)){
                m_device_pixel_ratio = 1.0f;
            }else if(Screen.dpi <= s_DENSITY_LOW){
                m_device_pixel_ratio = 0.75f;
            }
        }
            
        // This flag also gates FinalizeInner, which does nothing until Initialize has run.
        m_b_initialized = true;
        m_b_quit_call = false;
    }

    /*! 初期化済みのチェック
        @param  none
        @retval true    初期化済み
        @retval false   未初期化状態
    */
    protected bool IsInitialized()
    {
        return m_b_initialized;
    }

    /*! 内部終了処理
        @param  none
        @retval none
    */
    public void FinalizeInner()
    {
        if(!m_b_initialized){
            return ;
        }

        DestroyWebView();
        m_b_initialized = false;
    }

    /*! WebView初期化
        <pre>
            WebViewオブジェクトを生成し、WebViewオブジェクトの初期化を行います。
        </pre>
        @param          i_cb  : コールバック関数ポインタ
        @retval none
    */
    public void InitWebView(
        System.Action<string> i_cb,
        bool i_b_default_evaluate_js
    )
    {
        // Repeated calls leave the existing view and its callback in place.
        if(m_b_webview_initialized){
            return;
        }

        m_b_quit_call = false;

        // WebView用GameObjectを作成
        m_web_view_obj_game_obj = new GameObject("WebViewObject");
        if(m_web_view_obj_game_obj == null){
            return ;
        }
        // If AddComponent fails, the new GameObject is removed so no empty object is left behind.
        m_web_view_obj = m_web_view_obj_game_obj.AddComponent<WebViewObject>();
        if(m_web_view_obj == null){
            Destroy(m_web_view_obj_game_obj);
            m_web_view_obj_game_obj = null;
            return ;
        }

        CustomDebug.Log("[I] [WVOAgent] : Init WebViewObj.");
        m_web_view_obj.Init(i_cb);

        // The flag is set before the scripts run because EvaluateJS and SetVisibility return false
        // until it is true.
        m_b_webview_initialized = true;

        if(i_b_default_evaluate_js)
        {
            // On the OSXEditor, OSXPlayer and IPhonePlayer platforms, the page gets a
            // window.Unity.call bridge. It sends a message by adding and then removing an iframe
            // whose src is 'unity:' plus the message. Other platforms get no such definition here.
            switch(Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.IPhonePlayer:
                    EvaluateJS(
                        "window.addEventListener('load', function() {" +
                        "\twindow.Unity = {" +
                        "\t\tcall:function(msg) {" +
                        "\t\t\tvar iframe = document.createElement('IFRAME');" +
                        "\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
                        "\t\t\tdocument.documentElement.appendChild(iframe);" +
                        "\t\t\tiframe.parentNode.removeChild(iframe);" +
                        "\t\t\tiframe = null;" +
                        "\t\t}" +
                        "\t}" +
                        "}, false);");
                    break;
            }
            // On every platform, a click on the page calls Unity.call('clicked') once the page has
            // loaded.
            EvaluateJS(
                "window.addEventListener('load', function() {" +
                "\twindow.addEventListener('click', function() {" +
                "\t\tUnity.call('clicked');" +
                "\t}, false);"+
                "}, false);");                
        }
        // The view starts hidden and stays hidden until SetVisibility(true) is called.
        SetVisibility(false);
        m_b_visibillity = false;
    }

    /// <summary>
    /// This overload logs every message from the page and injects the default scripts.
    /// </summary>
    public void InitWebView()
    {
        InitWebView(
            (msg) => {
                CustomDebug.Log(string.Format("CallFromJS[{0}]", msg));
                return;
            },
            true
        );
    }

    /*! WebView後始末
        <pre>
            WebViewObjectのゲームオブジェクトを削除し、WebViewインスタンスを破棄します。
        </pre>
        @param          none
        @retval none
    */
    public void DestroyWebView()
    {
        if(!m_b_webview_initialized){
            return ;
        }

        if((m_web_view_obj != null) &&
            (m_web_view_obj.gameObject != null))
        {
            Destroy(m_web_view_obj.gameObject);
        }
        if(m_web_view_obj_game_obj != null){   
            Destroy(m_web_view_obj_game_obj);
        }

        // Clearing the flag makes every other view method return false until InitWebView runs
        // again.
        m_b_webview_initialized = false;
    }

    /*! WebView 表示領域設定
        <pre>
            WebViewの表示位置、表示領域を設定します。
            Unityの画面左上からのオフセットで指定を行うため、レターボクスを使用している場合は
            別途レターボクス分の調整を行う必要があります。
            WebViewが有効でない場合は設定に失敗します。
        </pre>
        @param          i_left      : 左オフセット(画素数指定)
        @param          i_top       : 上オフセット(画素数指定)
        @param          i_right     : 右オフセット(画素数指定)
        @param          i_bottom    : 下オフセット(画素数指定)
        @retval true    成功
        @retval false   失敗
    */
    public bool SetMargins(int i_left, int i_top, int i_right, int i_bottom)
    {
        if(!m_b_webview_initialized){
            return false;
        }

        if(m_web_view_obj == null){
            return false;
        }

        m_margin_left   = i_left;
        m_margin_top    = i_top;
        m_margin_right  = i_right;
        m_margin_bottom = i_bottom;

        // Values are passed on unchanged, as pixel offsets from the Unity screen edges.
        m_web_view_obj.SetMargins(i_left, i_top, i_right, i_bottom);
        Debug.Log("[I] SetMargins : i_left=" + i_left + "  i_top" + i_top + "  i_right" + i_right + "  i_bottom" + i_bottom);
        
        // Raw pixel margins mean no scaling, so the stored scale goes back to 1.
        m_margin_adj_scale = 1.0f;

        return true;
    }

    /*! WebView 表示領域設定
     <pre>
         解像度を考慮してWebViewの表示位置、表示領域を設定します。
         dpiチェック等の補正がないので注意。
         WebViewが有効でない場合は設定に失敗します。
     </pre>
     @param          i_left      : 左オフセット(画素数指定)
     @param          i_top       : 上オフセット(画素数指定)
     @param          i_right     : 右オフセット(画素数指定)
     @param          i_bottom    : 下オフセット(画素数指定)
     @retval true    成功
     @retval false   失敗
 */
    public bool SetMarginsAdjustResolution(int i_left, int i_top, int i_right, int i_bottom)
    {
        if((m_base_display_width <= 0.0f) || (m_base_display_height <= 0.0f))
        {
            return SetMargins(i_left, i_top, i_right, i_bottom);
        }

        int   adj_left;
        int   adj_top;
        int   adj_right;
        int   adj_bottom;

        // Only the width sets the scale, and the leftover height is split evenly above and below.
        // On a 1280x800 screen the scale is about 1.499 and the scaled layout is about 719 pixels
        // tall, so about 40 pixels go to the top and to the bottom. A left margin of 10 becomes 14
        // after truncation, and a top margin of 10 becomes 55.
        float res_w_scale = ((float)Screen.width / m_base_display_width);
        adj_left   = (int)((float)i_left * res_w_scale);
        adj_right  = (int)((float)i_right * res_w_scale);

        float display_height_adj = (m_base_display_height * res_w_scale);
        float adj_pos_y = ( (float)Screen.height - display_height_adj ) * 0.5f;
        adj_top     = (int)((float)i_top * res_w_scale + adj_pos_y);
        adj_bottom  = (int)((float)i_bottom * res_w_scale + adj_pos_y);

        SetMargins(adj_left, adj_top, adj_right, adj_bottom);
        // Set after SetMargins, because SetMargins resets the scale to 1.
        m_margin_adj_scale = res_w_scale;

        return true;
    }

    /*! WebView 表示領域設定
     <pre>
         解像度を考慮してWebViewの表示位置、表示領域を設定します。
         dpiチェック等の補正がないので注意。
         引数 UI表示座標から左上、右下の表示設定をしてくれる。
         WebViewが有効でない場合は設定に失敗します。
     </pre>
     @param          i_x      : 左オフセット 素のUI表示座標グループ的なもの
     @param          i_y      : 上オフセット 
     @param          i_width  : UI横幅
     @param          i_height : UI縦幅
     @retval true    成功
     @retval false   失敗
 */
    public bool SetMarginsAdjustResolutionFromSize(int i_x, int i_y, int i_width, int i_height)
    {
        if((m_base_display_width <= 0.0f) || (m_base_display_height <= 0.0f))
        {
            // Without a base size, the position and size are turned into margins against the
            // actual screen size.
            return SetMargins(i_x, i_y,
                              Screen.width - (i_x + i_width),
                              Screen.height - (i_y + i_height));
        }

        //! UI幅、高さから右下座標を算出
        int right = (int)m_base_display_width - (i_x + i_width);
        // A width and height in the 854x480 layout become right and bottom margins; for example, x
        // 100 and width 654 give a right margin of 854 - 754 = 100.
        int bottom = (int)m_base_display_height - (i_y + i_height);

        int   adj_left;
        int   adj_top;
        int   adj_right;
        int   adj_bottom;

        //! xy補正
        float res_w_scale = ((float)Screen.width / m_base_display_width);
        adj_left   = (int)((float)i_x * res_w_scale);
        adj_right  = (int)((float)right * res_w_scale);

        float display_height_adj = (m_base_display_height * res_w_scale);
        float adj_pos_y = ( (float)Screen.height - display_height_adj ) * 0.5f;
        adj_top     = (int)((float)i_y * res_w_scale + adj_pos_y);
        adj_bottom  = (int)((float)bottom * res_w_scale + adj_pos_y);

        SetMargins(adj_left, adj_top, adj_right, adj_bottom);
        m_margin_adj_scale = res_w_scale;

        //! ディバックログ
        Debug.Log("[I] SetMargins : screen=" + Screen.width + ", " + Screen.height + "  adj_scale=" + res_w_scale
                  + "\n\t adj l=" + adj_left + ", t=" + adj_top + ", r=" + adj_right + ", b=" + adj_bottom);

        return true;
    }
    
    /*! WebView 表示有効化設定
        <pre>
            WebViewの表示を有効化するか設定できます。
            WebViewが有効でない場合は設定に失敗します。
        </pre>
        @param          i_b_visible :WebView表示フラグ true表示 false非表示
        @retval true    成功
        @retval false   失敗
    */
    public bool SetVisibility(bool i_b_visible)
    {
        if(!m_b_webview_initialized){
            return false;
        }

        if(m_web_view_obj == null){
            return false;
        }
        m_web_view_obj.SetVisibility(i_b_visible);
        m_b_visibillity = i_b_visible;

        // Showing the view by hand clears the auto-hide flag, so the next dialog can hide the view
        // again.
        if(i_b_visible == true) // 表示した時、クイックルSAVE窓復帰時に反応しなくなるので状態を戻す
        {
            m_b_quit_call = false;
        }

        return true;
    }

    /*! 表示状態取得
        <pre>
            WebViewの表示状態を取得します。
            WebViewが有効でない場合は設定に失敗します。
        </pre>
        @param          none
        @retval   true表示 false非表示
    */
    public bool GetVisibility()
    {
        if(!m_b_webview_initialized){
            return false;
        }

        if(m_web_view_obj == null){
            return false;
        }

        // Returns the last value set through SetVisibility rather than querying the view itself.
        return m_b_visibillity;
    }

    /*! WebView URLロード
        <pre>
            WebViewに対してURLロードを行います。
            WebViewが有効でない場合は設定に失敗します。
        </pre>
        @param          i_url   :ロードを行うURL
        @retval true    成功
        @retval false   失敗
    */
    public bool LoadURL(string i_url)
    {
        if(!m_b_webview_initialized){
            return false;
        }

        if(m_web_view_obj == null){
            return false;
        }

        m_web_view_obj.LoadURL(i_url);
        return true;
    }

    /*! WebView JavaScript実行
        <pre>
            WebViewに対してJavaScriptの実行要求を行います。
            WebViewが有効でない場合は設定に失敗します。
            初回に必ず実行されるJSを設定する「WebViewObjectAgent.InitWebView」を参考にしてください。
        </pre>
        @param          i_js : WebView上で実行を行うJavaScript
        @retval true    成功
        @retval false   失敗
    */
    public bool EvaluateJS(string i_js)
    {
        if(!m_b_webview_initialized){
            return false;
        }

        if(m_web_view_obj == null){
            return false;
        }

        m_web_view_obj.EvaluateJS(i_js);
        return true;
    }

    /*! WebView メッセージ送信
        <pre>
            WebView上に対してメッセージ送信を行います。
            WebViewが有効でない場合は設定に失敗します。
        </pre>
        @param          i_message : 送信文字列
        @retval true    成功
        @retval false   失敗
    */
    public bool CallFromJS(string i_message)
    {
        if(!m_b_webview_initialized){
            return false;
        }

        if(m_web_view_obj == null){
            return false;
        }

        // Forwards the message to the view unchanged.
        m_web_view_obj.CallFromJS(i_message);
        return true;
    }

    //! アクセッサ
    //@{
    public int MarginLeft
    {
        get { return m_margin_left; }
    }

    public int MarginTop
    {
        get { return m_margin_top; }
    }

    public int MarginRight
    {
        get { return m_margin_right; }
    }

    public int MarginBottom
    {
        get { return m_margin_bottom; }
    }
    //@}
}
