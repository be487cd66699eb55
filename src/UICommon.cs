/*
 * Static helpers for buttons. ButtonControl toggles both a button's BoxCollider and the first
 * UISprite found on it or its children, ButtonControlCollision toggles only the collider, and
 * SetButtonMessage points the button's UIButtonMessage at a target object and method name. A null
 * button makes each helper return without effect.
 */
using UnityEngine;

/// <summary>
/// 共通基底UIスクリプト
/// </summary>
public class UICommon : MonoBehaviour {

    //--------------------------------------------
    //
    // メソッド
    //
    //--------------------------------------------
    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
        
    }

    //--------------------------------------------
    //自身のボタンを非表示・表示へ
    //--------------------------------------------
    public static void ButtonControl(GameObject i_button, bool i_flag)
    {
        // 対象のボタンがなかったら何もしない
        if(null == i_button)
        {
            return;
        }
        // ボタンの当たり判定を切り替える
        BoxCollider collider = i_button.GetComponent("BoxCollider") as BoxCollider;
        // A button without a BoxCollider still has its sprite toggled.
        if(null != collider)
        {
            collider.enabled = i_flag;
        }
        // ボタンの表示を切り替える
        UISprite sprite = i_button.GetComponentInChildren<UISprite>();
        if(null != sprite)
        {
            sprite.enabled = i_flag;
        }
    }

    //--------------------------------------------
    //ボタンの当たり判定を変更
    //--------------------------------------------
    public static void ButtonControlCollision(GameObject i_button, bool i_flag)
    {
        // 対象のボタンがなかったら何もしない
        if (null == i_button)
        {
            return;
        }
        // ボタンの当たり判定を切り替える
        BoxCollider collider = i_button.GetComponent("BoxCollider") as BoxCollider;
        if (null != collider)
        {
            collider.enabled = i_flag;
        }
    }
    //--------------------------------------------
    //ボタンのメッセージを変更
    //--------------------------------------------
    public static void SetButtonMessage(GameObject i_button, GameObject i_target, string i_function)
    {
        // 対象のボタンがなかったら何もしない
        if (null == i_button)
        {
            return;
        }
        // ボタンのメッセージを変更する
        UIButtonMessage message = i_button.GetComponent("UIButtonMessage") as UIButtonMessage;
        // When the button has no UIButtonMessage, one is added and fetched again; if that still
        // fails, the error is logged and the target and method are left unchanged.
        if (null == message)
        {
            i_button.AddComponent("UIButtonMessage");
            message = i_button.GetComponent("UIButtonMessage") as UIButtonMessage;
            if (null == message)
            {
                CustomDebug.Log("[ERROR] SetButtonMessage");
                return;
            }
        }

        message.target     = i_target;
        message.functionName = i_function;
    }
}
