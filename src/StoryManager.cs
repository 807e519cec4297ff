using System;
using UnityEngine;

/// <summary>
/// The story pages shown once before a level (Resources/Story/story_&lt;level&gt;). A level with no
/// story, or whose story was seen already, goes straight on; otherwise the pages stay up for
/// STORY_TIME seconds and then the level goes on.
/// </summary>
public class StoryManager
{
    private const float STORY_TIME = 3f;

    public void ShowStory(int level, Action onEnd)
    {
        string key = "StoryShown" + level;
        UnityEngine.Object prefab = PlayerPrefs.GetInt(key, 0) == 0 ? Resources.Load("Story/story_" + level) : null;
        if (prefab == null)
        {
            if (onEnd != null)
            {
                onEnd();
            }
            return;
        }
        PlayerPrefs.SetInt(key, 1);
        GameObject story = (GameObject)UnityEngine.Object.Instantiate(prefab);
        TimerUtil.In(STORY_TIME, () =>
        {
            if (story != null)
            {
                UnityEngine.Object.Destroy(story);
            }
            if (onEnd != null)
            {
                onEnd();
            }
        });
    }
}
