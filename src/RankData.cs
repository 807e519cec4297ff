/*
 * Holds one ranking entry and turns it into a comma-separated line and back. Names are URL-escaped
 * so that a comma inside a name cannot split the fields.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class RankData
{   
    public int m_id;
    public string m_nikeName = string.Empty;
    /// <summary>
    /// -1 is the unranked default; RankItem shows placeholder text for a negative rank.
    /// </summary>
    public int m_netScore = -1;
    public int m_netRank = -1;
    public bool m_isGetAward;
    public string m_bakName = string.Empty; 
	 
    public RankData()
    {
    }

    public override string ToString()
    {
        // Writes seven fields; the third is always written as 0.
        return string.Format("{0},{1},{2},{3},{4},{5},{6}", m_id, WWW.EscapeURL(m_nikeName), 0, m_netScore, m_netRank, m_isGetAward, WWW.EscapeURL(m_bakName));
    }

    /// <summary>
    /// Reads only fields 0, 1 and 5, plus 6 when present. A six-field array leaves m_bakName empty.
    /// </summary>
    public void StringToData(string[] file)
    {
        m_id = int.Parse(file[0]);
        m_nikeName = WWW.UnEscapeURL(file[1]);
        m_isGetAward = bool.Parse(file[5]);
        if(file.Length > 6)
        {
           m_bakName = WWW.UnEscapeURL(file[6]);
        }
        
    }
}
