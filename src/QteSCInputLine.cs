/*
 * Tracks a drag along the current target line. The first touch must land on the target mark; after
 * that, the mark follows the touch projected onto the segment, and the stroke is finished once
 * that projection is far enough from the start point. QteSCInputCheck enables this through Start
 * or Continue and polls IsQteSCInputLineEnd, and lifting the touch drops the hold.
 */
using UnityEngine;

public class QteSCInputLine : MonoBehaviour {
	
	const int	m_markPassNum = 2;		// マーカ差分数
	public const int s_qteMarkNum = 4;
	const float	s_2d_screen_width  = 854.0f;
	const float	s_2d_screen_height = 480.0f;

	protected QteSCTargetMark m_QteSCTargetMark;
	protected QteSCTargetLine m_QteSCTargetLine;
	
	int		m_markPassCounter;	// 通過したマーカ数
	bool 	m_finished;				// QteSCInputLine終了フラグ

	void Start () {
		
		m_QteSCTargetMark = GetComponent( "QteSCTargetMark" ) as QteSCTargetMark;
		m_QteSCTargetLine = GetComponent( "QteSCTargetLine" ) as QteSCTargetLine;
		
		this.enabled = false;
	}
	
	void Awake () {
	}
	
	void Update () {
		
		if( IsQteSCInputLineEnd )
			return;
				
		
		if( m_QteSCTargetMark != null ){
			
			if( m_QteSCTargetMark.IsPause() )
				return;
			
			bool flagTouch = false;
			
			Vector3 pointTouch = Vector3.zero;
			
			if( 0 < Input.touchCount ){
				
				if( (Input.GetTouch(0).phase == TouchPhase.Moved )
					|| (Input.GetTouch(0).phase == TouchPhase.Stationary ) ){
					
					pointTouch = Input.GetTouch(0).position;
				 	
					flagTouch = true;
				}
			}
			
			QteSCTargetMark.TargetMarkData newPosData = m_QteSCTargetMark.GetTargetMarkData();
			Vector3 newPos = newPosData.panel.transform.localPosition;
			
			if( flagTouch ){
				
				// Pixel coordinates are moved to a centred origin and scaled by 854 / Screen.width
				// into the 2D layout space.
				pointTouch.x = ( pointTouch.x - Screen.width * 0.5f )*(s_2d_screen_width / Screen.width );
				pointTouch.y = ( pointTouch.y - Screen.height * 0.5f )*(s_2d_screen_width / Screen.width );
				if( m_markPassCounter == 0 ){
					
					if( m_QteSCTargetMark.IsHit( pointTouch, newPos ) )
					{
						m_QteSCTargetMark.SetSprite(true);
						m_markPassCounter = 1;
					}
					else{
						m_QteSCTargetMark.SetSprite( false );
					}
				}
				else{
					
					// 線との最近点を求める
					Vector3 pos, posCross = new Vector3();
					
					QteSCTargetLine.LineData lineData = m_QteSCTargetLine.GetLineData();
					
					if( lineData.pointFrom.x == lineData.pointTo.x ){
						// 縦軸の線
						posCross.x = lineData.pointFrom.x;
						posCross.y = pointTouch.y;
					}
					else if( lineData.pointFrom.y == lineData.pointTo.y ){
						// 横軸の線
						posCross.x = pointTouch.x;
						posCross.y = lineData.pointFrom.y;
					}
					else{
						
						float fromX = lineData.pointFrom.x;
						float fromY = lineData.pointFrom.y;
						float toX   = lineData.pointTo.x;
						float toY   = lineData.pointTo.y;
						
						float targetX = pointTouch.x;
						float targetY = pointTouch.y;
						
						float y;
						
						float a, b;
						
						float l;
						
						// The line is written as a·x + b·y + c = 0, with a as the slope, b = -1
						// and c as the y-intercept, and the foot of the perpendicular from the
						// touch is found. For example, from (0,0) to (100,100) with touch (100,0)
						// gives l = -50 and a foot at (50,50).
						float stepX = toX - fromX;
						float stepY = toY - fromY;
						
						float tan = stepY / stepX;
						
						a = tan;
						b = -1;
						
						y = fromY - fromX * tan;
						
						l = -( a * targetX + b * targetY + y ) / ( a * a + b * b );
						
						posCross.x = a * l + targetX;
						posCross.y = b * l + targetY;
					}
					
					// 交点から近い方へ求める
					float toDistFrom = Vector3.Distance( posCross, lineData.pointFrom );
					float toDistTo = Vector3.Distance( posCross, lineData.pointTo );
					float toDistFromTo = Vector3.Distance( lineData.pointFrom, lineData.pointTo );
					
					// A foot beyond either end is clamped to that end: if it is nearer the start
					// yet at least one segment length from the end, it lies past the start.
					if( toDistFrom < toDistTo ){
						
						if( toDistTo >= toDistFromTo )
							pos = lineData.pointFrom;
						else
							pos = posCross;
					}
					else{
						
						if( toDistFrom >= toDistFromTo )
							pos = lineData.pointTo;
						else
							pos = posCross;
					}
					
					//　目標地点から一定距離以上近づいていたらＯＫ
					float fromDist = Vector3.Distance( pos, lineData.pointFrom );
					
					if( fromDist >= toDistFromTo / 1.5f ){
						m_markPassCounter ++;
						
						m_finished = true;
					}
					
					m_QteSCTargetMark.SetPos( pos.x, pos.y );
				}
				
				
			}
			else{
				
				// With no moving or stationary touch the hold is dropped, so the next attempt must
				// hit the mark first.
				m_QteSCTargetMark.SetSprite(false);
				m_markPassCounter = 0;
			}
			
		}
		
	}
	
	public bool IsQteSCInputLineEnd{ get{ return m_finished; }}
	
	public void QteSCInputLineStart(){
		
		m_markPassCounter = 0;
		m_finished = false;
		this.enabled = true;
	}
	
	public void QteSCInputLineContinue(){
		
		m_markPassCounter = 1;
		m_finished = false;
		this.enabled = true;
	}
	
	public void QteSCInputLineEnd() {
		
		m_finished = false;
		this.enabled = false;
	}
	
	public void QteMarkColorReset()
	{
			m_QteSCTargetMark.SetSprite(false);
	}
}
