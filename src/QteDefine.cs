using UnityEngine;

public class QteDefine {

	public enum State {
		WAIT = 0,		// 待機
		START,			// start
		RUN,			// Main
		RESULT,			// Result
		COMPLETE,		// 完了
	}
		
	public enum Type {
		FLUSH_TRACKING = 0,	
		CRITICAL,			
		SLICE_COMBO,		
		
		/// <summary>
		/// Follows the last kind, so its value equals the number of kinds.
		/// </summary>
		TYPE_END,
	}
}
