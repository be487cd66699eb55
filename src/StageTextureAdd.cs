/*
 * At start, chooses a scene object under "Stage" and a texture asset in Resources by stageTag,
 * then sets that object's material's main texture to the loaded asset. Tags 1 and 2 pick arena
 * maps, and 101–105, 201–205 and 301–305 pick maps by their Stage1, Stage2 and Stage3 paths.
 * stageTag has to be set on the component before Start runs, since it is read only once.
 */
using UnityEngine;


public class StageTextureAdd : MonoBehaviour {

	/// <summary>
	/// Recognised values are 1, 2, 101–105, 201–205 and 301–305.
	/// </summary>
	public int stageTag;//关卡继承的TAG
	Material material;
	Object obj;
	

	// Use this for initialization
	void Start () {
		switch (stageTag) {

		case 1:
			// Renderer.material gives this renderer its own material instance, so the texture
			// change affects only this object and not others sharing the material.
			material = GameObject.Find ("Stage/map100_arena_alpha").GetComponent<Renderer>().material;    //stage1	1区域材质
			// The path is relative to a Resources folder and has no file extension; Resources.Load
			// returns null if nothing is found there.
			obj = Resources.Load("RaidBoss/Model/Common/tex_map100_arena_alpha");

			break;

		case 2:
			material = GameObject.Find ("Stage/map101_arenaBird_alpha").GetComponent<Renderer>().material;    //stage1	1区域材质
			obj = Resources.Load("RaidBoss/Model/Common/tex_map101_arenaBird_alpha");
			
			break;

		case 101:
			material = GameObject.Find ("Stage/map001_ship_alpha").GetComponent<Renderer>().material;
			obj = Resources.Load("Stage1/Model/Common/StageTex/tex_map001_ship_alpha");
			break;
			
		case 102:
			material = GameObject.Find ("Stage/map002_insideShip_alpha").GetComponent<Renderer>().material;;
			obj = Resources.Load("Stage1/Model/Common/StageTex/tex_map002_insideship_alpha");
			break;
		// Tag 103 reuses the object and texture of 102, and tags 104 and 105 reuse those of 101.
		case 103:
			material = GameObject.Find ("Stage/map002_insideShip_alpha").GetComponent<Renderer>().material;
			obj = Resources.Load("Stage1/Model/Common/StageTex/tex_map002_insideship_alpha");
			break;
		case 104:
			material = GameObject.Find ("Stage/map001_ship_alpha").GetComponent<Renderer>().material;
			obj = Resources.Load("Stage1/Model/Common/StageTex/tex_map001_ship_alpha");
			break;
		case 105:
			material = GameObject.Find ("Stage/map001_ship_alpha").GetComponent<Renderer>().material;
			obj = Resources.Load("Stage1/Model/Common/StageTex/tex_map001_ship_alpha");
			break;
			
			
		case 201:
			material = GameObject.Find ("Stage/map004_town_alpha").GetComponent<Renderer>().material;    //stage2	1区域材质
			obj = Resources.Load("Stage2/Model/Common/StageTex/tex_map004_town_alpha");
			break;
			
		case 202:
			material = GameObject.Find ("Stage/map005_townAlley_alpha").GetComponent<Renderer>().material;    //stage2	2区域材质
			obj = Resources.Load("Stage2/Model/Common/StageTex/tex_map005_townAlley_alpha");
			break;
			
		// Tags 203 and 205 pair the map006 object with the map004 texture, while 201 pairs map004
		// with map004.
		case 203:
			material = GameObject.Find ("Stage/map006_town_alpha").GetComponent<Renderer>().material;    //stage2	3区域材质
			obj = Resources.Load("Stage2/Model/Common/StageTex/tex_map004_town_alpha");
			break;
			
		case 204:
			material = GameObject.Find ("Stage/map005_townAlley_alpha").GetComponent<Renderer>().material;    //stage2	4区域材质
			obj = Resources.Load("Stage2/Model/Common/StageTex/tex_map005_townAlley_alpha");
			break;


		case 205:
			material = GameObject.Find ("Stage/map006_town_alpha").GetComponent<Renderer>().material;    //stage2	5区域材质
			obj = Resources.Load("Stage2/Model/Common/StageTex/tex_map004_town_alpha");
			break;
			
		case 301:
			material = GameObject.Find ("Stage/map012_smallBay_alpha").GetComponent<Renderer>().material;    //stage3	1区域材质
			obj = Resources.Load("Stage3/Model/Common/tex_map012_smallbay_alpha");
			break;
			
		case 302:
			material = GameObject.Find ("Stage/map012_smallBay_alpha").GetComponent<Renderer>().material;    //stage3	2区域材质
			obj = Resources.Load("Stage3/Model/Common/tex_map012_smallbay_alpha");
			break;
			
		case 303:
			material = GameObject.Find ("Stage/map009_bigTree_alpha").GetComponent<Renderer>().material;    //stage3	3区域材质
			obj = Resources.Load("Stage3/Model/Common/tex_map009_bigTree_alpha");
			break;
			
		case 304:
			material = GameObject.Find ("Stage/map009_bigTree_alpha").GetComponent<Renderer>().material;    //stage3	4区域材质
			obj = Resources.Load("Stage3/Model/Common/tex_map009_bigTree_alpha");
			break;

		case 305:
			material = GameObject.Find ("Stage/map009_bigTree_alpha").GetComponent<Renderer>().material;    //stage3	5区域材质
			obj = Resources.Load("Stage3/Model/Common/tex_map009_bigTree_alpha");
			break;

			
		// Other values assign nothing, so material and obj keep their null defaults for the lines
		// below.
		default:
			break;
		}



		
		// Logs the tag, the material and the loaded asset before assignment, which shows which
		// pair was chosen.
		Debug.Log ("StageTextureAdd  stageTag: " + stageTag +"-----Material Name : " + material.ToString()  + "-----Start Load Texture now : " + obj.ToString());

		// The loaded object becomes the material's main texture. If the asset is not a
		// Texture2D, the cast passes null.
		material.mainTexture = obj as Texture2D;		
		

	}
}
