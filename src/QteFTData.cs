/*
 * Loads FT QTE layouts from a comma- and newline-separated text asset and applies one to the
 * target marks and the line. LoadData splits the text into tokens and walks them by tag. <PATTERN>
 * fills a table of group indices with 6 areas and 5 levels, each <GROUP> adds a list of action
 * indices, and each <ACTION> adds mark positions and input types. Setup takes the current area and
 * stage level from ScoreManager to pick a group, then picks one of its actions at random. It
 * places and shows up to four marks and lays the line from the first LINE input's mark to the next
 * one.
 */
using UnityEngine;
using System.Collections;

public class QteFTData : MonoBehaviour {

	public enum eActionType {
		LINE = 0,			// 線上
		LINE2,				// 線上2
		TOUCH,				// 押す
	};
	
	public	TextAsset		m_textFile		= new TextAsset();

	public	struct TargetMarkData {		// ターゲットマーク
		public Vector3		pos;			// ポジション
	};
	
	// Actionデータ
	public	struct ActionData {
		public 	TargetMarkData[]	target;			// ポジションデータ
		public 	eActionType[]		actionType;		// 入力個所
	};

	
	private struct GroupData {
		public	int		actionNum;
		public 	int[]	actionIndex;
	};
	
	private struct AreaData {
		public int[]	groupIndex;
	}
	
	// ステージデータ
	private struct StageData {
		public AreaData[]	area;
	}
	
	
	private	QteFTTargetMark	m_QteFTTargetMark;
	private	QteFTTargetLine	m_QteFTTargetLine;
	
	private ArrayList		m_action;
	private ArrayList		m_group;
	
	private StageData		m_stage;
	
	private ActionData		m_actionData;
	
	
	// Use this for initialization
	private void Start () {
		m_action	= new ArrayList();
		m_group		= new ArrayList();
		
        // With no asset assigned, the stage-numbered asset is loaded instead. For example,
        // StageNum 2 gives Stage3/2D/Qte/QteStage0, and Stage0 is the fallback.
        if (null == m_textFile) {
			ScoreManager manager = ScoreManager.GetInstance();
			int stageNo = manager.StageNum + 1;
            m_textFile = Resources.Load("Stage" + stageNo + "/2D/Qte/QteStage0") as TextAsset;
            if (null == m_textFile) {
                m_textFile = Resources.Load("Stage0/2D/Qte/QteStage0") as TextAsset;
            }
        }
		
		// The table must exist before LoadData writes into it; areas run from 0 to 5 and levels
		// from 0 to 4.
		m_stage.area	= new AreaData[6];
		m_stage.area[0].groupIndex	= new int[5];
		m_stage.area[1].groupIndex	= new int[5];
		m_stage.area[2].groupIndex	= new int[5];
		m_stage.area[3].groupIndex	= new int[5];
		m_stage.area[4].groupIndex	= new int[5];
		m_stage.area[5].groupIndex	= new int[5];
		
		LoadData();
		
		m_QteFTTargetMark = GetComponent("QteFTTargetMark") as QteFTTargetMark;
		m_QteFTTargetLine = GetComponent("QteFTTargetLine") as QteFTTargetLine;
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	//--------------------------------
	// 再初期化
	//--------------------------------
	public void Setup() {
		
		//抽選
		ScoreManager scoreManager = ScoreManager.GetInstance();
		int area	= scoreManager.AreaNum;
		int level	= scoreManager.StageLevel;
		
		// AreaNum must be 0 to 5 and StageLevel 0 to 4 to fall inside the table.
		int m_group_no = m_stage.area[area].groupIndex[level];
		GroupData groupData = (GroupData)m_group[m_group_no];

		
		// Random pick among the group's actions: with actionNum 3, a Random.value of 0.5 gives
		// 1.5, truncated to 1.
		int actionNum = (int)(Random.value * groupData.actionNum);
		int actionNo  = groupData.actionIndex[actionNum];
		
		m_actionData  = (ActionData)m_action[actionNo];
		
		// Marks beyond the action's position count are hidden, so an action with 2 positions shows
		// only marks 0 and 1.
		for(int i = 0; i < 4; i++) {
			if(i < m_actionData.target.Length) {
				Vector3 pos = m_actionData.target[i].pos;
				
				m_QteFTTargetMark.SetVisible(i, true);
				m_QteFTTargetMark.SetPos(i, pos.x, pos.y);	
			}
			else {
				m_QteFTTargetMark.SetVisible(i, false);
			}
		}
		
		int fromIndex = 0;
		m_QteFTTargetLine.SetVisible(false);
		
		// Only the first LINE entry gets a line, drawn from its own index to the next mark. With
		// types TOUCH, LINE it joins marks 1 and 2.
		for(int i = 0; i < m_actionData.actionType.Length; i++) {
			if(m_actionData.actionType[i] == eActionType.LINE) {
				m_QteFTTargetLine.SetVisible(true);
				
				SetupLine(fromIndex, fromIndex+1);
				
				break;
			}
			fromIndex++;
		}
	}
	
	//--------------------------------
	// 線セットアップ
	//--------------------------------
	private void SetupLine(int i_fromIndex, int i_toIndex) {
		QteFTTargetMark.TargetMarkData fromData	= m_QteFTTargetMark.GetTargetMarkData(i_fromIndex);
		QteFTTargetMark.TargetMarkData toData	= m_QteFTTargetMark.GetTargetMarkData(i_toIndex);
		
		Vector3 fromPos = fromData.panel.transform.localPosition;
		Vector3 toPos	= toData.panel.transform.localPosition;
		
		Vector3 sa = toPos - fromPos;
		
		// The line is 130 units shorter than the distance between the marks and is centred between
		// them. From (0, 0) to (200, 0) this gives length 70, rotation 0 and position (100, 0).
		float length   = (Vector3.Distance(toPos, fromPos) - 130);
		float rotation = Mathf.Atan2(sa.y, sa.x) * Mathf.Rad2Deg;

		Vector3 scale  = new Vector3(0.5f, 0.5f, 0.5f);
		
		sa.Scale(scale);
		
		sa += fromPos;
		
		m_QteFTTargetLine.SetLength(length);
		m_QteFTTargetLine.SetPos(sa.x, sa.y);
		m_QteFTTargetLine.SetRot(rotation);
	}
	
	public ActionData actionData {
		get {
			return m_actionData;
		}
	}
	//--------------------------------
	// ファイルから読み込み
	//--------------------------------
	private void LoadData() {
		char[] sep = {',', '\n', '\0'};
		string[] str = m_textFile.text.Split(sep);
		// Leaves out the last token, which is whatever follows the final separator.
		int loadDataNum = str.Length - 1;										// 最後(終端文字)は読まない
        int step = 0;
        while (step < loadDataNum) {
			
			if(str[step] == "<PATTERN>") {
				step++;
				step = SetPatternData(str, step, loadDataNum);
			}
            else if (str[step] == "<GROUP>") {
                int groupNo   = 0;
				int	actionNum = 0;
				
                step++;
                // m_group is indexed by the order in which groups appear in the file, and those
                // positions are what the PATTERN table selects.
                int.TryParse(str[step], out groupNo);
				step++;
				int.TryParse(str[step], out actionNum);
				GroupData groupData;
                groupData = new GroupData();
				
				groupData.actionNum	 = actionNum;
				
                step = SetGroupData(str, step, loadDataNum, actionNum, ref groupData);
                m_group.Add(groupData);
            }
			else if (str[step] == "<ACTION>") {
                int actionNo = 0;

                step++;
                int.TryParse(str[step], out actionNo);

                ActionData actionData;
                actionData = new ActionData();
				
                step = SetActionData(str, step, loadDataNum, ref actionData);
				
                // m_action is likewise indexed by file order; those positions are the numbers
                // stored in each group's actionIndex.
                m_action.Add(actionData);
            }
			// Each handler returns the position of its closing tag, so this step moves past that
			// tag.
			step++;
        }
	}
	
	private int SetPatternData(string[] i_str, int i_step, int i_length) {

		int connt = 0;
		int step = i_step;
		
		while (step < i_length) {
			if(i_str[step] == "</PATTERN>") {
				break;
			}
			
			for(int area = 0; area < 6; area++) {
				int stage = 0;
				
				int.TryParse(i_str[step], out stage);
				// Each row holds six numbers, one per area, and row r fills level r % 5. The third
				// row sets groupIndex[2] for every area, and a sixth row would overwrite level 0.
				m_stage.area[area].groupIndex[connt % 5] = stage;
				step++;
			}
			connt++;
		}
		
		return step;
	}
	
	private int SetGroupData(string[] i_str, int i_step, int i_length, int i_num, ref GroupData o_data) {
        int step = i_step;
		int connt = 0;
		
        while (step < i_length) {
            if (i_str[step] == "</GROUP>") {
                break;
            }

            if (connt < i_num) {
				int index = 0;
				
				// Skips the count token and the one after it, then reads i_num indices. With
				// tokens <GROUP>, 0, 2, x, 4, 7, </GROUP> the group holds actions 4 and 7.
				step += 2;
				o_data.actionIndex	= new int[i_num];
				
				for(int i = 0; i < i_num; i++) {
					
	                int.TryParse(i_str[step], out index);
					o_data.actionIndex[i]= index;
					
					connt++;
					step++;
				}
				// Steps back onto the last index read. Later passes take the else branch until
				// </GROUP>, so only the first pass reads data.
				step--;
            }
            else {
                step++;
            }
        }
		
		return step;
	}
	
	private int SetActionData(string[] i_str, int i_step, int i_length, ref ActionData o_data) {
		int step = i_step;
		
		// Scans up to </ACTION>; the loop's increment also steps past the closing tag that each
		// sub-handler returns.
		for(; step < i_length; step++) {
            if (i_str[step] == "</ACTION>") {
                break;
            }
			
			if(i_str[step] == "<POSITION>") {
				int num = 0;
				
				step++;
				int.TryParse(i_str[step], out num);
				o_data.target = new TargetMarkData[num];
				
				step = SetPositionData(i_str, step, i_length, num, ref o_data);
			}
			else if(i_str[step] == "<INPUT>") {
				int num = 0;
				
				step++;
				int.TryParse(i_str[step], out num);
				o_data.actionType = new eActionType[num];
				
				step = SetInputData(i_str, step, i_length, num, ref o_data);
			}
		}
		
		return step;
	}
	
	// ポジションデータセットアップ
	private int SetPositionData(string[] i_str, int i_step, int i_length, int i_num, ref ActionData o_data) {

		int connt = 0;
		Vector3 pos = new Vector3();
        int step = i_step;
		
        while (step < i_length) {
            if (i_str[step] == "</POSITION>") {
                break;
            }

            if (connt < i_num) {
				
				// The first x is three tokens past the count, and each entry spans four tokens
				// with x and y first. A count at token 10 puts x and y at 13 and 14, and the next
				// pair at 17 and 18. z is never read and stays 0.
				step += 3;
				
				for(int i = 0; i < i_num; i++) {
					
	                float.TryParse(i_str[step], out pos.x);
					step++;
                    float.TryParse(i_str[step], out pos.y);
					
					o_data.target[i].pos.x = pos.x;
					o_data.target[i].pos.y = pos.y;
					
					connt++;
					step+=3;
				}
				step--;
            }
            else {
                step++;
            }
        }
		
		return step;
	}
	
	private int SetInputData(string[] i_str, int i_step, int i_length, int i_num, ref ActionData o_data) {

		int connt = 0;
		
		
        int step = i_step;
		
        while (step < i_length) {
			
            if (i_str[step] == "</INPUT>") {
                break;
            }

            if (connt < i_num) {
				// Input names start three tokens past the count and sit three tokens apart.
				step += 3;
				
				eActionType eAction = new eActionType();

				for(int i = 0; i < i_num; i++) {
					
					// A name other than LINE, LINE2 or TOUCH repeats the previous entry's type, or
					// LINE for the first entry, because eAction is kept across entries.
					if(i_str[step] == "LINE") {
						eAction = eActionType.LINE;
					}
					else if(i_str[step] == "LINE2") {
						eAction = eActionType.LINE2;
					}
					else if(i_str[step] == "TOUCH") {
						eAction = eActionType.TOUCH;
					}
					
					o_data.actionType[i] = eAction;
					
					connt++;
					step+=3;
				}
				step--;
            }
            else {
                step++;
            }
        }
		
		return step;
	}
}
