using System.Collections.Generic;

/// <summary>
/// Scene items of the level being played: the level config row they read their settings from.
/// SCENEITEMCREATE (with a SceneItemOption) tells the scene items to build themselves.
/// </summary>
public class SceneItemManager
{
    public enum SceneItemOption
    {
        Both,
    }

    public Dictionary<string, string> m_levelConfig;

    public void LoadConfigData(CSVReader levelConfig, string levelConfigId)
    {
        m_levelConfig = null;
        if (levelConfig != null && levelConfig.Datadic != null)
        {
            levelConfig.Datadic.TryGetValue(levelConfigId, out m_levelConfig);
        }
    }
}
