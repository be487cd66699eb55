/*
 * Parses a comma- and newline-separated QTE script into pattern, group and action tables, then
 * picks one action per QTE and places the target mark, line and counter components on the same
 * GameObject. Start allocates the 6-area by 5-level pattern table, runs LoadData and only then
 * fetches the sibling components, so Setup and SetupNextTarget rely on Start having run. Setup
 * resolves the current area and stage level through a group to a random action and draws its first
 * segment, and QteSCInputCheck calls SetupNextTarget for each later stroke.
 */
using UnityEngine;
using System.Collections;

public class QteSCData : MonoBehaviour {
	
	private QteSCTargetMark m_QteSCTargetMark;
	private QteSCTargetLine m_QteSCTargetLine;
	private QteSCTargetCounter m_QteSCTargetCounter;
	
	public TextAsset m_textFile = new TextAsset();
	
	private ArrayList m_action;
	private ActionData m_actionData;
	
	private ArrayList m_group;
	
	private StageData m_stage;
	
	/// <summary>
	/// number[k] is how many strokes QteSCInputCheck demands for step k, and target lists the
	/// marker positions in script order.
	/// </summary>
	public struct ActionData{
		public TargetMarkData[] target;
		public int[] number;
	};
	
	private struct AreaData{
		public int[] groupIndex;
	};
	
	private struct GroupData{
		public int actionNum;
		public int[] actionIndex;
	};
	
	private struct StageData{
		public AreaData[] area;
	};
	
	public struct TargetMarkData{
		public Vector3 pos;
	};
	
	public enum eActionType{
		LINE = 0,
		LINE2,
		TOUCH,
	};
	
	void Start () {
		
		m_action = new ArrayList();
		m_group = new ArrayList();
		// When no text asset is set, the file for the current stage is loaded from Resources, with
		// the stage 0 file as fallback.
		if (this.m_textFile == null)
		{
			m_textFile = Resources.Load("Stage"+(ScoreManager.GetInstance().StageNum+1)+"/2D/Qte/"+"QteSCStage"+0) as TextAsset;
			if (this.m_textFile == null)
				m_textFile = Resources.Load("Stage0/2D/Qte/QteSCStage0") as TextAsset;
		}
		
		// These arrays must exist before LoadData, because SetPatternData writes straight into
		// them using six columns and modulo-5 rows.
		m_stage.area = new AreaData[ 6 ];
		m_stage.area[ 0 ].groupIndex = new int[ 5 ];
		m_stage.area[ 1 ].groupIndex = new int[ 5 ];
		m_stage.area[ 2 ].groupIndex = new int[ 5 ];
		m_stage.area[ 3 ].groupIndex = new int[ 5 ];
		m_stage.area[ 4 ].groupIndex = new int[ 5 ];
		m_stage.area[ 5 ].groupIndex = new int[ 5 ];
		
		LoadData();
		
		m_QteSCTargetMark = GetComponent( "QteSCTargetMark" ) as QteSCTargetMark;
		m_QteSCTargetLine = GetComponent( "QteSCTargetLine" ) as QteSCTargetLine;
		m_QteSCTargetCounter = GetComponent( "QteSCTargetCounter" ) as QteSCTargetCounter;
	}
	
	void Update () {
	}
	
	public ActionData actionData{ get{ return m_actionData; }}
	
	public void Setup(){
		
		ScoreManager manager = ScoreManager.GetInstance();
		
		int areaNum = manager.AreaNum;
		int stage = manager.StageLevel;
		// Pattern rows are levels and columns are areas, so area 2 at level 1 reads the second
		// row, third column.
		int groupIndex = m_stage.area[ areaNum ].groupIndex[ stage ];
		GroupData group = (GroupData)m_group[ groupIndex ];
		
		// With actionNum 3 and Random.value 0.5 the slot is 1, and the value stored in that slot
		// indexes m_action.
		int actionIndex = (int)(Random.value * group.actionNum);
		int index = group.actionIndex[ actionIndex ];
		
		m_actionData = (ActionData)m_action[ index ];
		
		if( 1 < m_actionData.target.Length ) {
			Vector3 pos = m_actionData.target[ 0 ].pos;
			
			m_QteSCTargetMark.SetVisible( true );
			m_QteSCTargetMark.SetPos( pos.x, pos.y );
		}
		else {
			m_QteSCTargetMark.SetVisible( false );
		}
		
		if(( 2 <= m_actionData.target.Length )&&( 1 <= m_actionData.number.Length )) {
			SetupLine( 0, 1, m_actionData.number[ 0 ] );
		}
	}
	
	public void SetupNextTarget( int i_fromIndex, int i_toIndex, int i_num ){
		
		// A from-index past the last marker hides the mark instead of moving it.
		if( i_fromIndex < m_actionData.target.Length ) {
			Vector3 pos = m_actionData.target[ i_fromIndex ].pos;
			
			m_QteSCTargetMark.SetVisible( true );
			m_QteSCTargetMark.SetPos( pos.x, pos.y );
		}
		else {
			m_QteSCTargetMark.SetVisible( false );
		}
		
		SetupLine( i_fromIndex, i_toIndex, i_num );
	}
	
	/// <summary>
	/// Places the line and counter at the segment midpoint: from (0,0) to (100,0) gives length 150
	/// (distance plus 50), rotation 0 degrees and midpoint (50,0).
	/// </summary>
	private void SetupLine( int i_fromIndex, int i_toIndex, int i_num ){
		
		Vector3 pointFrom = m_actionData.target[ i_fromIndex ].pos;
		Vector3 pointTo = m_actionData.target[ i_toIndex ].pos;
		
		Vector3 pos = pointTo - pointFrom;
		float length = Vector3.Distance( pointTo, pointFrom )+50.0f;
		float rot = Mathf.Atan2( pos.y, pos.x ) * Mathf.Rad2Deg;
		
		Vector3 offset = new Vector3( 0.5f, 0.5f, 0.5f );
		pos.Scale( offset );
		pos = pos + pointFrom;
		
		m_QteSCTargetLine.SetLength( length );
		m_QteSCTargetLine.SetPoint( pointFrom, pointTo );
		m_QteSCTargetLine.SetPos( pos.x, pos.y );
		m_QteSCTargetLine.SetRot( rot );
		
		m_QteSCTargetCounter.SetPos( pos.x, pos.y, rot );
	}
	
	
	/*****************************************************
	 * Stage Script File Load Method
	 *****************************************************/
	private void LoadData(){
		
		char[] splitToken = {',', '\n', '\0'};
		string[] str = m_textFile.text.Split( splitToken );
		
		// The bound is Length - 1, so the last token is never tested as a tag; each handler
		// returns the index of its closing tag or the bound, and the loop increment steps past it.
		for( int i = 0, length = str.Length - 1; i < length; i ++ ){
			
			if (str[ i ] == "<PATTERN>"){
				
				i ++;
				i = SetPatternData( str, i, length );
			}
			else if (str[ i ] == "<GROUP>"){
				
				i ++;
				// m_group is indexed by the order of GROUP blocks rather than by this ID, and
				// pattern values refer to that order.
				int groupID = 0;
				int.TryParse (str[ i ], out groupID);
				
				i ++;
				int num = 0;
				int.TryParse (str[ i ], out num);
				
				GroupData group = new GroupData();
				group.actionNum = num;
				
				i = SetGroupData( str, i, length, num, ref group );
				
				m_group.Add( group );
			}
			else if (str[ i ] == "<ACTION>"){
				
				i ++;
				// Likewise m_action is indexed by the order of ACTION blocks, which is what group
				// action lists refer to.
				int actionID = 0;
				int.TryParse (str[ i ], out actionID);
				
				ActionData data = new ActionData();
				
				i = SetActionData( str, i, length, ref data);
				
				m_action.Add( data );
			}
		}
	}
	
	/// <summary>
	/// Reads rows of six group indices until &lt;/PATTERN&gt;; row r fills groupIndex[r % 5] for
	/// areas 0 to 5. The closing tag is only tested at the start of a row, so every row needs
	/// exactly six values.
	/// </summary>
	private int SetPatternData( string[] i_str, int i_step, int i_length ){
		
		int areaCnt = 0;
		int i = i_step;
		
		while( i < i_length ){
			
			if (i_str[ i ] == "</PATTERN>"){
				break;
			}
			else {
				// データ抽出
				for( int j = 0; j < 6; j++ ){
					
					int group = 0;
					int.TryParse (i_str[ i ], out group);
					m_stage.area[ j ].groupIndex[ areaCnt % 5 ] = group;
					
					i ++;
				}
				
				areaCnt ++;
			}
		}
		
		return i;
	}
	
	/// <summary>
	/// Entered on the count token. The first pass skips two tokens, reads i_num indices into a new
	/// array, then steps back one so scanning resumes up to &lt;/GROUP&gt;. For example, count 3 at
	/// token 10 reads tokens 12, 13 and 14. With a count of 0, no array is allocated.
	/// </summary>
	private int SetGroupData( string[] i_str, int i_step, int i_length, int i_num, ref GroupData o_data ){
		
		int cnt = 0;
		int i = i_step;
		
		while( i < i_length ){
			
			if (i_str[ i ] == "</GROUP>"){
				break;
			}
			else if( cnt < i_num ){
				// データ抽出
				
				// <ID>
				i += 2;
				
				int actionID = 0;
				o_data.actionIndex = new int[ i_num ];
				
				for( int j = 0; j < i_num; j ++ ){
					
					int.TryParse (i_str[ i ], out actionID);	//int型へ変換
					o_data.actionIndex[ j ] = actionID;
					
					cnt++;
					i++;
				}
				
				i --;
				continue;
			}
			
			i++;
			
		}
		
		return i;
	}
	
	
	/// <summary>
	/// Entered on the ID token and scans tags until &lt;/ACTION&gt;; each sub-reader returns where
	/// it stopped, and the for increment moves past it.
	/// </summary>
	private int SetActionData( string[] i_str, int i_step, int i_length, ref ActionData o_data ){
		
		int i = i_step;
		
		for( ; i < i_length; i++ ){
			
			if(i_str[ i ] == "</ACTION>"){
				break;
			}
			else if (i_str[ i ] == "<POSITION>") {
				
				int num = 0;
				
				i++;
				
				int.TryParse (i_str[ i ], out num);
				o_data.target = new TargetMarkData[ num ];
				
				i = SetPositionData( i_str, i, i_length, num, ref o_data );
			}
			else if (i_str[ i ] == "<INPUT>") {
				
				int num = 0;
				
				i++;
				
				int.TryParse (i_str[ i ], out num);
				
				// SetInputData returns its start index unchanged, so the tokens after the INPUT
				// count are stepped over by this loop's own scan.
				i = SetInputData( i_str, i, i_length, num, ref o_data );
			}
			else if (i_str[ i ] == "<NUMBER>") {
				
				int num = 0;
				
				i++;
				
				int.TryParse (i_str[ i ], out num);
				o_data.number = new int[ num ];
				
				i = SetNumberData( i_str, i, i_length, num, ref o_data );
			}
		}
		
		return i;
	}
	
	/// <summary>
	/// Entered on the count token. Values start three tokens later, and each position spans four
	/// tokens with x and y first. For example, count 2 at token 20 reads tokens 23–24 and 27–28,
	/// and z stays 0.
	/// </summary>
	private int SetPositionData( string[] i_str, int i_step, int i_length, int i_num, ref ActionData o_data ){
		
		int cnt = 0;
		int i = i_step;
		Vector3 temp = new Vector3();
		
		while( i < i_length ){
			
			if (i_str[ i ] == "</POSITION>"){
				break;
			}
			else if( cnt < i_num ){
				// データ抽出
				
				// <X>
				i += 3;
				
				for( int j = 0; j < i_num; j ++ ){
					
					float.TryParse (i_str[ i ], out temp.x);	//float型へ変換
					i ++;
					float.TryParse (i_str[ i ], out temp.y);	//float型へ変換
					
					o_data.target[ j ].pos.x = temp.x;
					o_data.target[ j ].pos.y = temp.y;
					
					cnt++;
					i += 3;
				}
				
				i --;
				continue;
			}
			
			i++;
			
		}
		
		return i;
	}
	
	private int SetInputData( string[] i_str, int i_step, int i_length, int i_num, ref ActionData o_data ){
		
		int i = i_step;
		
		return i;
	}
	
	/// <summary>
	/// Entered on the count token, with values at count + 3 and then every third token; for
	/// example, count 2 at token 40 reads tokens 43 and 46.
	/// </summary>
	private int SetNumberData( string[] i_str, int i_step, int i_length, int i_num, ref ActionData o_data ){
		
		int cnt = 0;
		int i = i_step;
		
		while( i < i_length ){
			
			if (i_str[ i ] == "</NUMBER>"){
				break;
			}
			else if( cnt < i_num ){
				// データ抽出
				
				// <X>
				i += 3;
				
				int num = 1;
				
				for( int j = 0; j < i_num; j ++ ){
					
					int.TryParse (i_str[ i ], out num);	//int型へ変換
					
					o_data.number[ j ] = num;
					
					cnt++;
					i += 3;
				}
				
				i --;
				continue;
			}
			
			i++;
			
		}
		
		return i;
	}
}
