using UnityEngine;

/// <summary>
/// The level info board of the adventure map ("background/LevelInfoBoard" of AdventureUI, beside
/// InfoBoardManager and StartBattle). AdventureUI shows it and then sends REFRESH_LEVEL_INFOBOARD
/// with the chosen level, which fills the board: unlock conditions, missions and rewards.
/// </summary>
public class LevelInfoBoard : MonoBehaviour
{
    void OnEnable()
    {
        vp_GlobalEvent<int, GameObject>.Register(EventName.REFRESH_LEVEL_INFOBOARD, Refresh);
    }

    void OnDisable()
    {
        vp_GlobalEvent<int, GameObject>.Unregister(EventName.REFRESH_LEVEL_INFOBOARD, Refresh);
    }

    private void Refresh(int _levelNum, GameObject _map)
    {
        GetComponent<InfoBoardManager>().RefreshInfo(_levelNum);
    }
}
