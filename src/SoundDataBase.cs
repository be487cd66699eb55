/*
 * Base component for the sound data holders; it defines the serializable entry type they all
 * store.
 */
using UnityEngine;

///サウンドデータの基底クラス
public class SoundDataBase : MonoBehaviour
{
	/// サウンド再生情報の定義
    [System.Serializable]
    public class cSoundUnitData
    {
		public AudioClip clip;		///オーディオクリップ
		/// <summary>
		/// Priority 128 and volume 1.0 apply to any entry left unchanged on the component.
		/// </summary>
		public int priority = 128;	///プライオリティ
        public float volume = 1.0f;	///ボリューム
    };
}
