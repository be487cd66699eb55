/*
 * Shows the score as ten digit sprites, padding unused leading positions with the zero sprite.
 * Awake binds the sprites, and each SetScore call redraws all of them.
 */
using UnityEngine;

/// <summary>
/// Score情報UI
/// </summary>
public class UIGameScore : MonoBehaviour {

    private UISprite[] m_score;

    private string[] m_string_score_num = new string[10] { "ScoreNum_0", "ScoreNum_1", "ScoreNum_2",
        "ScoreNum_3", "ScoreNum_4", "ScoreNum_5", "ScoreNum_6", "ScoreNum_7", "ScoreNum_8", "ScoreNum_9" };
    private int m_score_digit_num = 10;

    public void SetScore(int i_score)
    {
        SetScoreUI(i_score, m_score_digit_num, m_score, m_string_score_num);
    }

    /// <summary>
    /// Uses the same place-value walk as the weapon counters, but leading positions show zeros
    /// instead of being hidden. For example, 1234 becomes six zero sprites followed by 1, 2, 3, 4.
    /// </summary>
    private void SetScoreUI(int i_score, int i_digit_num, UISprite[] i_sprite, string[] i_sp_name_list)
    {
        int digit_num_ = i_score.ToString().Length;       //数値の桁数を取得

        int disit_base_ = 1;
        for (int ii = 1; ii < digit_num_; ii++) {
            disit_base_ *= 10;
        }

        for (int ii = 0; ii < (i_digit_num - digit_num_); ii++) {
            i_sprite[ii].spriteName = i_sp_name_list[0];
        }
        
        for (int ii = (i_digit_num - digit_num_); ii < i_digit_num; ii++) {
            i_sprite[ii].spriteName = i_sp_name_list[i_score / disit_base_];
            i_score %= disit_base_;
            disit_base_ /= 10;
        }
    }

	void Awake ()
    {
        m_score = new UISprite[m_score_digit_num];

        string sp_name_ = string.Empty;
        int ii_sp_ = 1;

        // Indices 0 to 9 bind Score_01 through Score_09 and then Score_10, with the 1 prefix
        // covering the last one.
        for (int ii = 0; ii < m_score_digit_num; ii++) {
            if ((ii + ii_sp_) <= 9) {
                sp_name_ = "ScoreNum/Score_0" + (ii + ii_sp_);
            }
            else {
                sp_name_ = "ScoreNum/Score_1" + (ii + ii_sp_ - 10);
            }
            m_score[ii] = GameObject.Find(sp_name_).GetComponent("UISprite") as UISprite;
        }
	}

	void Update ()
    {
	}
}
