/*
 * Drives a full-screen fade by playing the legacy Animation on Screen_Panel, found by its scene
 * path the first time Initialize succeeds. Fadeout plays the IN clip and Fadein the OUT clip.
 * Fadein also destroys the black overlay that Start spawns for members when isShowBlack is set and
 * a 2D/Conecting object exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenManager : MonoBehaviour
{
	public GameObject black;
	public bool isShowBlack;

	GameObject obj;

	private enum eState
	{
		FADE_IN,
		FADE_OUT,
		FADE_NONE,
	}
	
	private bool		m_is_initialize = false;
	private eState		m_state = eState.FADE_NONE;
	private Animation	m_animation = null;
	private GameObject	m_panel = null;

	// Use this for initialization
	void Start () {
		Initialize();
		if( GameDataManager.GetInstance().MembershipFlag  && isShowBlack &&GameObject.Find("2D/Conecting")){
			obj = Instantiate(black) as GameObject;
			obj.transform.position = new Vector3( 0,0,-1);
			obj.transform.rotation = Quaternion.Euler(Vector3.zero);
			StartCoroutine("ChangeBlackScale");
		}
	}
	
	/// <summary>
	/// Waits one frame, then copies the scale of 2D/Conecting onto the overlay. If Fadein has
	/// already destroyed the overlay, the copy is skipped.
	/// </summary>
	IEnumerator ChangeBlackScale(){
		yield return 1;
		if(obj){
			obj.transform.localScale = GameObject.Find("2D/Conecting").transform.localScale;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool	Initialize()
	{
		if (m_is_initialize) {
			return true;
		}
		m_state = eState.FADE_NONE;
		// Screen_Panelを探す
		m_panel = GameObject.Find("Screen/Screen_Camera/Screen_Anchor/Screen_Panel");
		// Returns false without setting m_is_initialize, so each later Fadein, Fadeout or
		// Initialize call searches again.
		if (m_panel == null) {
			CustomDebug.Log("[ERROR]Screen_Panel not found!");
			return false;
		}
		// アニメーションの取得/初期化
		m_animation = m_panel.animation;
		if (m_animation == null) {
			CustomDebug.Log("[ERROR]Screen Animation not found!");
			return false;
		}
		m_panel.SetActiveRecursively(true);
		m_animation.Stop();

		m_is_initialize = true;
		return true;
	}

	/// <summary>
	/// FadeIN
	/// </summary>
	public void Fadein()
	{
		if( ! m_is_initialize && ! Initialize() ) {
			return;
		}

		m_state = eState.FADE_IN;

		m_panel.SetActiveRecursively(true);
		m_animation.Play("Screen_OUT_ani");
		if(obj){
			Destroy(obj);
		}
	}
	
	/// <summary>
	/// FadeOUT
	/// </summary>
	public void Fadeout()
	{
		if( ! m_is_initialize && ! Initialize() ) {
			return;
		}

		m_state = eState.FADE_OUT;

		m_panel.SetActiveRecursively(true);
		m_animation.Play("Screen_IN_ani");
	}

	/// <summary>
	/// アニメーション動作中確認
	/// </summary>
	public bool IsPlaying() {
		// 初期化済みかどうか
		if( ! m_is_initialize ) {
			return false;
		}

		if ( m_animation == null ){
			return false;
		}
		return m_animation.isPlaying;
	}
}
