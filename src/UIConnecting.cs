/*
 * Shows and hides a "connecting" or "loading" overlay found in the scene by path, and records
 * which one is visible. Initialize must run first: it caches the objects and animations, binds the
 * anchor to a camera, moves the overlay tree onto a layer that camera draws, then hides everything
 * through EndDisp. Each Start method turns on the root and background, shows and plays one
 * indicator, and stops and hides the other. It then sets the status that the Is methods read. Any
 * object not found stays null and is skipped.
 */
using UnityEngine;

/// <summary>
/// 通信中・ロード中表示 UIクラス
/// </summary>
public class UIConnecting : MonoBehaviour
{
	private enum eStatus : int
	{
		NONE = 0,		// 非表示
		CONNECTING,		// 接続・通信待ち中
		LOADING,		// ロード待ち中
	};

	bool				m_is_initialize;		// 初期化済みか

	eStatus				m_status;				// 表示状態
	GameObject			m_root_obj;				// ルートオブジェクト
	GameObject			m_connecting_obj;		// 通信中オブジェクト
	Animation			m_connecting_anm;		// 通信中アニメーション
	GameObject			m_loading_obj;			// ロード中オブジェクト
	Animation			m_loading_anm;			// ロード中アニメーション
	GameObject			m_bg_obj;				// バックグラウンドオブジェクト

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Repeated calls return here, so the scene lookups and layer changes run only once.
		if(m_is_initialize)
		{
			return;
		}

		m_is_initialize = true;

		GameObject	obj = null;

		m_root_obj = GameObject.Find("Conecting");

		m_connecting_obj = GameObject.Find("Conecting/Conect_Anchor/Conect_Panel/Conecting");
		if(m_connecting_obj != null)
		{
			m_connecting_anm = m_connecting_obj.GetComponentInChildren<Animation>();
		}
		
		m_loading_obj = GameObject.Find("Conecting/Conect_Anchor/Conect_Panel/Loading");
		if(m_loading_obj != null)
		{
			m_loading_anm = m_loading_obj.GetComponentInChildren<Animation>();
		}

		m_bg_obj = GameObject.Find("Conecting/Conect_Anchor/Conect_Panel/Bg");

		UIAnchor	anchor = null;
		obj = GameObject.Find("Conecting/Conect_Anchor");
		if(obj != null)
		{
			anchor = obj.GetComponent<UIAnchor>();
		}
		if(anchor != null)
		{
			Camera	camera = null;
			obj = GameObject.Find("Screen/Screen_Camera");
			// The anchor's own layer is the default. It is kept when Screen/Screen_Camera supplies
			// the camera.
			int		layer = anchor.gameObject.layer;
			if(obj != null)
			{
				camera = obj.GetComponent<Camera>();
			}
			if(camera == null)
			{
				// Fallback camera: the layer becomes the lowest bit set in its culling mask. For
				// example, mask 12 (binary 1100) shifts twice before bit 0 is set, so the layer is
				// 2. A mask of 0 skips the loop and keeps the anchor's layer.
				obj = GameObject.Find("2D_Camera");
				if(obj != null)
				{
					camera = obj.GetComponent<Camera>();
				}
				if(camera != null)
				{
					int	mask = 0;
					int	num = 0;
					mask = camera.cullingMask;
					for(;mask != 0;mask >>= 1)
					{
						if((mask & 1) != 0)
						{
							layer = num;
							break;
						}
						num++;
					}
				}
			}
			// With no camera found, the anchor is left unbound and no layers change.
			if(camera != null)
			{
				anchor.uiCamera = camera;

				GameObject	obj_root  = null;
				if(m_root_obj != null)
				{
					obj_root = m_root_obj;
				}
				else
				{
					obj_root = anchor.gameObject;
				}
				if(obj_root != null)
				{
					obj_root.layer = layer;

					// Unity includes the root's own Transform in this result, so the root is set
					// twice, which is harmless.
					Transform[] objs = obj_root.GetComponentsInChildren<Transform>();
					foreach(Transform t in objs)
					{
						t.gameObject.layer = layer;
					}
				}
			}
		}

		// Starts the overlay hidden with status NONE.
		EndDisp();
	}

	/// <summary>
	/// 通信中表示開始
	/// </summary>
	public void StartDispConnecting()
	{
		if(m_root_obj != null)
		{
			m_root_obj.SetActiveRecursively(true);
		}
		if(m_bg_obj != null)
		{
			m_bg_obj.SetActiveRecursively(true);
		}
		if(m_connecting_obj != null)
		{
			m_connecting_obj.SetActiveRecursively(true);
		}
		if(m_connecting_anm != null)
		{
			m_connecting_anm.Play();
		}
		// The loading animation is stopped before its object is deactivated, so only the
		// connecting indicator runs.
		if(m_loading_anm != null)
		{
			m_loading_anm.Stop();
		}
		if(m_loading_obj != null)
		{
			m_loading_obj.SetActiveRecursively(false);
		}

		m_status = eStatus.CONNECTING;
	}

	/// <summary>
	/// ロード中表示開始
	/// </summary>
	public void StartDispLoading()
	{
		if(m_root_obj != null)
		{
			m_root_obj.SetActiveRecursively(true);
		}
		if(m_bg_obj != null)
		{
			m_bg_obj.SetActiveRecursively(true);
		}
		if(m_loading_obj != null)
		{
			m_loading_obj.SetActiveRecursively(true);
		}
		if(m_loading_anm != null)
		{
			m_loading_anm.Play();
		}
		if(m_connecting_anm != null)
		{
			// Mirrors StartDispConnecting: the connecting indicator is stopped and hidden.
			m_connecting_anm.Stop();
		}
		if(m_connecting_obj != null)
		{
			m_connecting_obj.SetActiveRecursively(false);
		}

		m_status = eStatus.LOADING;
	}

	
	/// <summary>
	/// 表示終了
	/// </summary>
	public void EndDisp()
	{
		// Children and background are switched off before the root, which is deactivated last.
		if(m_connecting_anm != null)
		{
			m_connecting_anm.Stop();
		}
		if(m_connecting_obj != null)
		{
			m_connecting_obj.SetActiveRecursively(false);
		}

		if(m_loading_anm != null)
		{
			m_loading_anm.Stop();
		}
		if(m_loading_obj != null)
		{
			m_loading_obj.SetActiveRecursively(false);
		}

		if(m_bg_obj != null)
		{
			m_bg_obj.SetActiveRecursively(false);
		}

		if(m_root_obj != null)
		{
			m_root_obj.SetActiveRecursively(false);
		}

		m_status = eStatus.NONE;
	}

	/// <summary>
	/// 通信中表示中か
	/// </summary>
	/// <returns>通信中表示中ならtrue / 通信中表示中でないならfalse</returns>
	public bool IsDispConnecting()
	{
		if(m_status != eStatus.CONNECTING)
		{
			return false;
		}
		return true;
	}

	
	/// <summary>
	/// ロード中表示中か
	/// </summary>
	/// <returns>ロード中表示中ならtrue / ロード中表示中でないならfalse</returns>
	public bool IsDispLoading()
	{
		if(m_status != eStatus.LOADING)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// ロード中もしくは通信中表示中か
	/// </summary>
	/// <returns>ロード中もしくは通信中表示中ならtrue / ロード中もしくは通信中表示中でないならfalse</returns>
	public bool IsDispSomething()
	{
		// False only while the status is NONE, so it is false after EndDisp or before any Start
		// call.
		if(IsDispConnecting())
		{
			return true;
		}

		if(IsDispLoading())
		{
			return true;
		}

		return false;
	}
}
