/*
 * Fills a name and division label for one player on the PVP loading screen, through ShowUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingpvpUserInfoItem : MonoBehaviour {
    
    private Text m_Name;
    
    private Text m_CombatPower;

    void Awake()
    {

        m_Name = transform.Find("Name").GetComponent<Text>();
        
        m_CombatPower = transform.Find("CombatPower").GetComponent<Text>();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void ShowUpdate(string name, int score)
    {
        // Looks up the labels again so the call works even if this item's own Awake has not run
        // yet.
        Awake();

        m_Name.text = name;

        int div = PVP_PublicMethod.GetDivision(score);
        // Negative divisions fall back to division 1 before the Division column is read.
        if (div < 0)
            div = 1;
        m_CombatPower.text = PVP_points.Instance().getById(div.ToString(), "Division");
    }
}
