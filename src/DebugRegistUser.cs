using UnityEngine;

//! デバッグ用のユーザ登録クラス
public class DebugRegistUser : MonoBehaviour
{
    //! メンバ変数
    private registUser m_registUser = new registUser();

    //! デバッグ用のユーザ登録クラス
    public DebugRegistUser()
    {
    }

    // Use this for initialization
    void Start ()
    {
        //! ユーザ登録文ダミー
        registUser.registUserEntity re;
        // This fixed dummy user is registered on every Start.
        re.userId = "sample_user_testID";
        re.userName = "sample_user";
        re.avatarUrl = Gaia.GetAvatarThumbnailURL();

        // 登録テスト
        m_registUser.request(re);
    }
    
    // Update is called once per frame
    void Update ()
    {
        // Once complete, the result is logged again every frame.
        if(m_registUser.isComplete() == true){
            CustomDebug.Log(m_registUser.getResult());
        }
    }
}
