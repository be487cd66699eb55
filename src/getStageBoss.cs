/// <summary>
/// The stage boss that can be fought. Only its responseData is used: the main menu API and
/// the guest data fill it (isEnableChallenge, bossId as in mainMenuApi's getStageBoss).
/// </summary>
public class getStageBoss : gameAPI
{
    public struct responseData
    {
        public bool isEnableChallenge;
        public string bossId;
    }

    public getStageBoss()
    {
    }
}
