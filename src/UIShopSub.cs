/*
 * Runs a shop purchase sub-window. Initialize looks up its widgets by scene path once and hides
 * them. ClickButtonBuy fills in the text, tints the money label and plays the in-animations, and
 * the caller polls IsEndInAnim each frame until the buttons accept clicks. After Yes, the caller
 * polls UpdateSub, which fades out, swaps in the confirmation text with only OK shown, and fades
 * back in. No and OK play the out-animations, and IsEndOutAnim is polled until the window is
 * disabled. Every fade shares m_elpasedTime, so each phase resets it to zero first.
 */
using UnityEngine;
using System;

public class UIShopSub : MonoBehaviour
{
  public enum eStatus
  {
    FADEOUT = 0,
    FADEIN,
    NUM
  }

  /// <summary>
  /// Makes Initialize idempotent; every other method dereferences the looked-up fields, so
  /// Initialize must run first.
  /// </summary>
  private bool  m_is_initialize = false;
  private Vector3 m_pos = Vector3.zero;
  private string m_str = string.Empty;
  private Color  m_color = Color.black;
  private string m_str_item   = string.Empty;
  private eStatus m_status = eStatus.FADEOUT;
  private UISprite m_back = null;
  private UIPanel m_window = null;
  private Animation  m_back_anim = null;
  private Animation  m_window_anim = null;
  private UILabel  m_price = null;
  private UILabel  m_have  = null;
  private UILabel  m_text  = null;
  private UIPanel  m_many  = null;
  private UIPanel  m_gm    = null;
  private UIPanel  m_rm    = null;
  
  private GameObject m_button_yes = null;
  private GameObject m_button_no  = null;
  private GameObject m_button_ok  = null;

  private bool  m_less_mode = false;

  /// <summary>
  /// One timer shared by all fades: 1/3 s for the in/out fades, 1/6 s for each half of the Yes
  /// cross-fade.
  /// </summary>
  private float m_elpasedTime = 0.0f;
  private float m_leftTime    = 1.0f / 3.0f;
  private float m_leftTime2   = 1.0f / 6.0f;
  /// <summary>
  /// Message templates; ChangeText replaces each literal "item_name" in them with the current item
  /// name.
  /// </summary>
  public  string m_str_conf   = string.Empty;
  public  string m_str_less   = string.Empty;

  public void Initialize()
  {
    if(m_is_initialize)
    {
      return;
    }
    m_is_initialize = true;

    m_back = GameObject.Find("Shop_Sub_Panel/SubWindow_Back").GetComponent("UISprite") as UISprite;
    m_window = GameObject.Find("Shop_Sub_Panel/window").GetComponent("UIPanel") as UIPanel;
    m_back_anim   = GameObject.Find ("Shop_Sub_Panel/SubWindow_Back").animation;
    m_window_anim = GameObject.Find ("Shop_Sub_Panel/window").animation;
    m_price = GameObject.Find("Shop_Sub_Panel/window/Many/Label_Price").GetComponent("UILabel") as UILabel;
    m_have  = GameObject.Find("Shop_Sub_Panel/window/Many/Label_Have").GetComponent("UILabel") as UILabel;
    m_text  = GameObject.Find("Shop_Sub_Panel/window/Label_Text").GetComponent("UILabel") as UILabel;
    m_many  = GameObject.Find("Shop_Sub_Panel/window/Many").GetComponent("UIPanel") as UIPanel;
    m_gm    = GameObject.Find("Shop_Sub_Panel/window/Many/Many_GMback").GetComponent("UIPanel") as UIPanel;
    m_rm    = GameObject.Find("Shop_Sub_Panel/window/Many/Many_RMback").GetComponent("UIPanel") as UIPanel;
  
    m_button_yes = GameObject.Find("Shop_Sub_Panel/window/Btn_Yes");
    m_button_no  = GameObject.Find("Shop_Sub_Panel/window/Btn_No");
    m_button_ok  = GameObject.Find("Shop_Sub_Panel/window/Btn_Ok");
    // Captures the label's original position, text and money colour, so later modes can restore
    // them; m_str becomes the normal buy template.
    m_pos        = m_text.transform.localPosition;
    m_str        = m_text.text;
    m_color      = m_have.color;

    GameObject obj = GameObject.Find("Shop_Sub_Panel/window/Hihou");
    obj.SetActiveRecursively(false);
    SetAlpha(0.0f,string.Empty);
    EndSub();
  }

  public void ClickButtonBuy(bool i_less)
  {
    Debug.Log("UIShopSub.cs ClickButtonBuy() come into");
    m_less_mode = i_less;
    // Less mode tints the held-money label with SetColor's r,b,g argument order (r=200/255,
    // b=42/255, g=0) and shows only OK, whose collider stays off until IsEndInAnim.
    if(m_less_mode == true)
    {
      SetColor(200.0f,42.0f,0.0f);
      ChangeText(m_str_less,m_str_item);
      SetValidButton(m_button_yes,false);
      SetValidButton(m_button_no ,false);
      SetValidButtonVisible(m_button_ok ,true);
    }
    else
    {
      SetColor(m_color);
      ChangeText(m_str,m_str_item);
      // Only made visible here; IsEndInAnim enables their colliders after the in-animations
      // finish, so they can't be clicked mid-animation.
      SetValidButtonVisible(m_button_yes,true);
      SetValidButtonVisible(m_button_no,true);
      SetValidButton(m_button_ok ,false);
    }
    StartSub();
  }

  /// <summary>
  /// Plays no animation; it only restarts the timer so the next UpdateSub call begins fading out.
  /// </summary>
  public void ClickButtonYes()
  {
    m_elpasedTime = 0.0f;
    m_status = eStatus.FADEOUT;
  }

  public void ClickButtonNo()
  {
    m_elpasedTime = 0.0f;
    m_back_anim.Play("SubWin_bk_Out_ani");
    m_window_anim.Play("SubWindow_Out_ani");   
  }

  public void ClickButtonOk()
  {
    m_elpasedTime = 0.0f;
    m_back_anim.Play("SubWin_bk_Out_ani");
    m_window_anim.Play("SubWindow_Out_ani");   
  }
  
  /// <summary>
  /// Restores the text position that UpdateSub lowers, so a reopened window lays out like the
  /// first.
  /// </summary>
  private void StartSub()
  {
    m_elpasedTime = 0.0f;
    m_back.enabled       = true;
    m_window.enabled     = true;
    m_many.enabled       = true;
    m_gm.enabled         = true;
    m_rm.enabled         = true;
    m_text.transform.localPosition = m_pos;
    
    m_back_anim.Play("SubWin_bk_In_ani");
    m_window_anim.Play("SubWindow_In_ani");   
  }

  /// <summary>
  /// Hides the panels and disables both collider and sprite of all three buttons.
  /// </summary>
  private void EndSub()
  {
    m_back.enabled   = false;
    m_window.enabled = false;
    m_many.enabled   = false;
    m_gm.enabled     = false;
    m_rm.enabled     = false;

    SetValidButton(m_button_yes,false);
    SetValidButton(m_button_no,false);
    SetValidButton(m_button_ok,false);
  }

  /// <summary>
  /// Meant to be called every frame; each call advances the fade-in, and once both in-animations
  /// stop it enables the colliders for the current mode on every call.
  /// </summary>
  public bool IsEndInAnim()
  {
    IncrementAlpha();
    
    if(m_back_anim.IsPlaying("SubWin_bk_In_ani") == true )
    {
      return false;
    }
    if(m_window_anim.IsPlaying("SubWindow_In_ani") == true)
    {
      return false;
    }
    if(m_less_mode)
    {
      SetValidButtonCollision(m_button_ok ,true);
    }
    else
    {
      SetValidButtonCollision(m_button_yes,true);
      SetValidButtonCollision(m_button_no,true);
    }
    return true;
  }
  
  public bool IsEndOutAnim()
  {
    DecrementAlpha();
    
    if(m_back_anim.IsPlaying("SubWin_bk_Out_ani") == true)
    {
      return false;
    }
    if(m_window_anim.IsPlaying("SubWindow_Out_ani") == true)
    {
      return false;
    }
    EndSub();
    return true;
  }

  /// <summary>
  /// Alpha is elapsed/(1/3 s), clamped at 1; e.g. after 10 frames at 60 fps, 0.1667/0.3333 gives
  /// 0.5.
  /// </summary>
  private void IncrementAlpha()
  {
    m_elpasedTime += Time.deltaTime;
    float a = m_elpasedTime / m_leftTime;
    if(1.0f < a)
    {
      a = 1.0f;
    }
    SetAlpha(a,string.Empty);
  }
  
  /// <summary>
  /// Alpha is 1 - elapsed/(1/3 s), floored at 0; e.g. 0.25 s gives 1 - 0.75 = 0.25.
  /// </summary>
  private void DecrementAlpha()
  {
    m_elpasedTime += Time.deltaTime;
    float a = -(m_elpasedTime / m_leftTime);
    if(a < -1.0f)
    {
      a = -1.0f;
    }
    a += 1.0f;
    SetAlpha(a,string.Empty);
  }

  /// <summary>
  /// Same ramp over 1/6 s but leaves widgets named "SubWindow" unchanged; it reports done only once
  /// elapsed strictly exceeds 1/6 s.
  /// </summary>
  private bool IncrementAlpha2()
  {
    m_elpasedTime += Time.deltaTime;
    float a = m_elpasedTime / m_leftTime2;
    bool isEnd = false;
    
    if(1.0f < a)
    {
      a = 1.0f;
      isEnd = true;
    }
    SetAlpha(a,"SubWindow");
    return isEnd;
  }

  private bool DecrementAlpha2()
  {
    m_elpasedTime += Time.deltaTime;
    float a = -(m_elpasedTime / m_leftTime2);
    bool isEnd = false;
    
    if(a < -1.0f)
    {
      a = -1.0f;
      isEnd = true;
    }
    a += 1.0f;
    SetAlpha(a,"SubWindow");
    return isEnd;
  }

  /// <summary>
  /// Sets alpha on every UILabel and UISprite under the window panel, skipping any whose name
  /// equals i_name.
  /// </summary>
  public void SetAlpha(float i_alpha,string i_name = "")
  {
    UILabel[] labels = m_window.GetComponentsInChildren<UILabel>();
    foreach(UILabel l in labels)
    {
      if(l.name == i_name)
      {
        continue;
      }
      l.alpha = i_alpha;
    }
    UISprite[] sprites = m_window.GetComponentsInChildren<UISprite>();
    foreach(UISprite s in sprites)
    {
      if(s.name == i_name)
      {
        continue;
      }
      s.alpha = i_alpha;
    }
  }

  private void SetValidButton(GameObject i_button , bool i_valid)
  {
    SetValidButtonCollision(i_button,i_valid);
    SetValidButtonVisible(i_button  ,i_valid);
  }

  private void SetValidButtonCollision(GameObject i_button , bool i_valid)
  {
    // Buttons without a BoxCollider are silently left alone.
    BoxCollider col = i_button.GetComponent("BoxCollider") as BoxCollider;
    if(col != null)
    {
      col.enabled = i_valid;
    }   
  }
  
  private void SetValidButtonVisible(GameObject i_button , bool i_valid)
  {
    UISprite sprite = i_button.GetComponentInChildren<UISprite>();
    if(sprite != null)
    {
      sprite.enabled = i_valid;
    }   
  }
 
  /// <summary>
  /// Caps the display at seven digits (9999999); negative values pass through unchanged.
  /// </summary>
  public void SetHaveMoney(int i_num)
  {
    int temp = i_num;
    if(9999999 < temp)
    {
      temp = 9999999;
    }
    m_have.text = temp.ToString();
  }

  public void SetPrice(int i_price)
  {
    m_price.text = i_price.ToString();
  }

  public void SetItemName(string i_name)
  {
    m_str_item = i_name;
  }

  /// <summary>
  /// Parameters come in r, b, g order on a 0–255 scale; alpha is kept from the current colour.
  /// </summary>
  private void SetColor(float i_r, float i_b, float i_g)
  {
    Color temp = m_have.color;
    temp.r = i_r / 255.0f;
    temp.b = i_b / 255.0f;
    temp.g = i_g / 255.0f;
    m_have.color = temp;
  }
  
  private void SetColor(Color i_color)
  {
    m_have.color = i_color;
  }

  private void ChangeText(string i_base ,string i_name)
  {
    m_text.text = i_base.Replace("item_name",i_name);
  }

  /// <summary>
  /// 0 shows the GM sprites and hides the RM ones, 1 does the reverse; any other value changes
  /// nothing.
  /// </summary>
  public void SetMoneyKind(int i_num)
  {
    UISprite[] sprites = null;
    if(i_num == 0)
    {
      sprites = m_gm.transform.GetComponentsInChildren<UISprite>();
      foreach(UISprite s in sprites)
      {
        s.enabled = true;
      }
      sprites = m_rm.transform.GetComponentsInChildren<UISprite>();
      foreach(UISprite s in sprites)
      {
        s.enabled = false;
      }
    }
    else if(i_num == 1)
    {
      sprites = m_gm.transform.GetComponentsInChildren<UISprite>();
      foreach(UISprite s in sprites)
      {
        s.enabled = false;
      }
      sprites = m_rm.transform.GetComponentsInChildren<UISprite>();
      foreach(UISprite s in sprites)
      {
        s.enabled = true;
      }
    }
  }

  /// <summary>
  /// Poll each frame after ClickButtonYes. FADEOUT fades the window to 0 over 1/6 s, swaps the
  /// content and switches to FADEIN, which fades back to 1. It returns true once that finishes, and
  /// keeps returning true on later calls.
  /// </summary>
  public bool UpdateSub()
  {
    if(m_status == eStatus.FADEOUT)
    {
      if(DecrementAlpha2() == true)
      {
        ChangeText(m_str_conf,m_str_item);
        // Resets the shared timer so the fade-in starts from alpha 0.
        m_elpasedTime = 0.0f;
        m_many.enabled       = false;
        m_gm.enabled         = false;
        m_rm.enabled         = false;

        // Lowers the text 50 units into the space left by the hidden money panels; StartSub puts
        // it back.
        Vector3 temp = m_pos;
        temp.y = m_pos.y - 50.0f;
        m_text.transform.localPosition = temp;

        SetValidButton(m_button_yes,false); 
        SetValidButton(m_button_no,false);
        SetValidButtonVisible(m_button_ok,true); 
        m_status = eStatus.FADEIN;
      }
    }
    else if(m_status == eStatus.FADEIN)
    {
      if(IncrementAlpha2() == true)
      {
        // The OK collider is enabled only after the fade-in completes, so OK cannot be pressed
        // while the text is still appearing.
        SetValidButtonCollision(m_button_ok,true); 
        return true;
      }
    }
    return false;
  }
}
