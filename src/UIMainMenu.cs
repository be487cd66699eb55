/*
 * Runs the main-menu console. Up to five news strings scroll across one label, and the time and
 * recovery displays refresh each frame through UpdateConsole. Initialize must run first so the
 * label is found. SetNewsStr fills the news slots. UpdateNewsPos moves the label left until it
 * passes m_reset_pos. ChangeNextStr then sends it back to m_reset_init, picks the next filled slot
 * and works out a new reset point from that string's length.
 */
using UnityEngine;

/**
 * @brief   メインメニュー用コンソールUIクラス
 */
public class UIMainMenu : UIConsoleBase
{
    const float s_2d_screen_width = 854.0f;     //! 2D時の横画面幅

    const int MAX_NEWS_NUM = 5;

    UILabel     m_label_news;
    /// <summary>
    /// This is the x below which the label wraps. It starts at 0, so the first wrap fires as soon
    /// as the label crosses x = 0. After that, ChangeNextStr sets it from each string's length.
    /// </summary>
    float       m_reset_pos;
    int         m_index;
    float       m_scroll_speed = 150.0f;
    float       m_str_length = -26.0f;
    float       m_reset_min = -1100.0f;
    float       m_reset_init = 500.0f;
    string[]    m_news_str = new string [5];

    /**
     * @brief      初期化
     * @attention  呼び出しタイミングの指定不要
     * @return     none
     */
    public void Initialize()
    {
        if (!InitializeBase())
        {
            return;
        }

        // ラベル取得
        m_label_news = GameObject.Find("NewsMsg_Panel/Label_News").GetComponent("UILabel") as UILabel;
    }   // Initialize

    /**
     * @brief      表示
     * @attention  呼び出しタイミングの指定不要
     */
    public void SetNewsVisible(bool i_visible)
    {
        m_label_news.enabled = i_visible;
        SetVisibleNews(i_visible);

        return;
    }    // SetNewsVisible

    /**
     * @brief      ニュース文字列設定
     * @attention  呼び出しタイミングの指定不要
     */
    public void SetNewsStr(string i_str)
    {
        // The text goes into the first null or empty slot, with newlines removed. When all five
        // slots hold text, the string is dropped.
        for (int ii = 0; ii < 5; ii++)
        {
            if ((m_news_str[ii] == null) ||
                (m_news_str[ii] == string.Empty))
            {
                m_news_str[ii] = i_str.Replace("\n", string.Empty);
                break;
            }
        }

        return;
    }    // SetNewsStr

    /**
     * @brief      ニュース文字列リセット
     * @attention  呼び出しタイミングの指定不要
     */
    public void ResetNewsStr()
    {
        m_news_str = new string [5];
    }   // ResetNewsStr

    /**
     * @brief      コンソールの更新
     * @retval     true    正常
     * @retval     false   ロード中
     * @attention  UIManagerから自動で呼ばれるその為、処理側は呼び出しタイミング云々を明示的に行わなくてOK
     */
    public UIConsoleBase.eStatus UpdateConsole()
    {
        UpdateNewsPos();
        SetTimeNow(m_time_manager.GetTime());
        SetRecovery(m_time_manager.GetRecoveryTime());
        UpdateRecoveryBar(m_time_now_num / m_time_max_num);
        return Status;
    }   // UpdateConsole

    private void UpdateNewsPos()
    {
        if ((m_news_str[0] == null) ||
            (m_news_str[0] == string.Empty))
        {
            return;
        }

        Vector3 pos = m_label_news.transform.localPosition;
        pos.x -= Time.deltaTime * m_scroll_speed;

        if (pos.x < m_reset_pos)
        {
            pos.x = m_reset_init;
            ChangeNextStr();
        }

        m_label_news.transform.localPosition = pos;
    }   // UpdateNewsPos

    void ChangeNextStr()
    {
        m_index++;

        // The bound check comes first, so an index of 5 never reaches the array. An empty slot
        // also restarts at 0, which means slots after a gap are never shown.
        if ( (5 <= m_index) ||
             (m_news_str[m_index] == null) ||
             (m_news_str[m_index] == string.Empty) )
        {
            m_index = 0;
        }

        // Longer strings scroll further before wrapping. For example, 60 chars give 60 * -26 =
        // -1560. 20 chars give -520, which the next step clamps to -1100, so every string travels
        // at least to -1100.
        m_reset_pos = m_news_str[m_index].Length * m_str_length;

        if (m_reset_min < m_reset_pos)
        {
            m_reset_pos = m_reset_min;
        }

        m_label_news.text = m_news_str[m_index];
    }   // ChangeNextStr
}
