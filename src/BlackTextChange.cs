/*
 * Picks one of six tip strings at random when the object starts and shows it in the label, with
 * the sprite from the parallel array at the same index.
 */
using UnityEngine;

public class BlackTextChange : MonoBehaviour {
	
	public UILabel Lable_Text1;//Lable_Text1(Clone)
	public UISprite pic_01;
	
	private string[] textArray = { "\n\n开启金箱子会获得极品装备奖励哦!",
									 "\n\n记得要及时收取得到的奖励哦。",
		                             "\n\n银箱子的宝箱钥匙可以使用银币购买哦。",
		                             "\n\n想要击败强力的BOSS？你需要更强的武器！",
		                             "\n\n好的防护服会减少敌人对你造成的伤害。",
	                                 "\n\n使用金币可以购买金箱子钥匙哦。" };//词条数组
									
	private string[] textureArray = { "Item002", "Item002", "Item006", "BigGUN", "Guard001", "Item005" };//词条数组
	
	void Start () {
	

		// The int overload of Random.Range excludes its upper bound, so a is 0 to 5; the 6 must
		// match the length of both arrays.
		int a = Random.Range(0, 6);
		Lable_Text1.text = textArray[a];//词条随机设定
		
		pic_01.spriteName = textureArray[a];//词条相关的UISpriteSS显示设定
		
		
	}
	
	
	void Update () {
	
	}
}
