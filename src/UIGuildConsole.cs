/// <summary>
/// UIギルドコンソール画面に使用するスクリプト。
/// </summary>
using UnityEngine;

public class UIGuildConsole : UIConsoleBase
{

		/// <summary>
		/// UIの初期化処理。
		/// </summary>
		public void Initialize()
		{
				// Returns early when the base setup reports failure, which leaves the parts below
				// in place.
				if(!InitializeBase())
				{
						return;
				}
				
				GameObject obj;
			
				// NEWS.
				obj = GameObject.Find("News");
				// Each removed part is found by name or path in the scene, so these strings must
				// match the scene hierarchy.
				Destroy(obj);
			
				// boss icon.
				obj = GameObject.Find("BossIcon_Stage");
				Destroy(obj);

				// 右矢印.
				obj = GameObject.Find("console_Anchor/Arrow");
				Destroy(obj);
				
				// 左矢印.
				obj = GameObject.Find("Arrow_L");
				Destroy(obj);
		}

		/// <summary>
		/// UIレベル向上コンソールの更新処理。
		/// </summary>
		public UIConsoleBase.eStatus UpdateConsole()
		{
				// Time and recovery are refreshed first, and then the bar is filled from the now
				// and max values.
				SetTimeNow(m_time_manager.GetTime());
				SetRecovery(m_time_manager.GetRecoveryTime());
				UpdateRecoveryBar(m_time_now_num / m_time_max_num);
				return Status;
		}
}
