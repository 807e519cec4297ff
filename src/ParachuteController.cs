using UnityEngine;
using System.Collections;

/// <summary>
/// The parachute twin of BalloonController for the gold mode E_Golden5: drops waves of parachutes
/// (entry 0) and now and then a big one (entry 1) from the sky above this object. The rows are the
/// same as the balloon waves' (ballon table, two rows per difficulty); a parachute falls from
/// 'height' down to the ground at y -4.
/// </summary>
public class ParachuteController : MonoBehaviour
{
    private const float c_ground = -4f;

    private BalloonData[] m_parachute = new BalloonData[2];

    void Awake()
    {
        for (int i = 0; i < m_parachute.Length; i++)
        {
            int tmp = (((int)GlobalData.CurGoldenModeDifficulty) - 1) * 2;
            m_parachute[i] = new BalloonData();
            m_parachute[i].timeDelta_min = ballon.Instance().getFloat(tmp + i, "timeDelta_min");
            m_parachute[i].timeDelta_max = ballon.Instance().getFloat(tmp + i, "timeDelta_max");
            m_parachute[i].num_min = ballon.Instance().getInt(tmp + i, "num_min");
            m_parachute[i].num_max = ballon.Instance().getInt(tmp + i, "num_max");
            m_parachute[i].speed_min = ballon.Instance().getFloat(tmp + i, "speed_min");
            m_parachute[i].speed_max = ballon.Instance().getFloat(tmp + i, "speed_max");
            m_parachute[i].gold = ballon.Instance().getInt(tmp + i, "gold");
            m_parachute[i].width = ballon.Instance().getInt(tmp + i, "width");
            m_parachute[i].height = ballon.Instance().getInt(tmp + i, "height");
        }
    }

    void Start()
    {
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Golden5)
            return;
        StartCoroutine(InstantiateParachute());
        StartCoroutine(InstantiateBigParachute());
    }

    IEnumerator InstantiateParachute()
    {
        yield return new WaitForSeconds(Random.Range(m_parachute[0].timeDelta_min, m_parachute[0].timeDelta_max));
        int num = Random.Range(m_parachute[0].num_min, m_parachute[0].num_max);
        for (int count = 0; count < num; count++)
        {
            Spawn(ResoucesLoading.NORMAL_PARACHUTE, m_parachute[0]);
        }
        StartCoroutine(InstantiateParachute());
    }

    IEnumerator InstantiateBigParachute()
    {
        yield return new WaitForSeconds(Random.Range(m_parachute[1].timeDelta_min, m_parachute[1].timeDelta_max));
        Spawn(ResoucesLoading.BIG_PARACHUTE, m_parachute[1]);
        StartCoroutine(InstantiateBigParachute());
    }

    /// <summary>
    /// x within half the width of this object, z 1 to 3 units behind it, starting 'height' up.
    /// </summary>
    private void Spawn(string _key, BalloonData _data)
    {
        Vector3 pos = transform.position;
        int half = (int)_data.width / 2;
        Vector3 start = new Vector3(Random.Range(pos.x - half, pos.x + half), (int)_data.height, Random.Range(pos.z - 3, pos.z - 1));
        GameObject para = ResoucesLoading.Instance.Instantiate(_key, start, Quaternion.identity);
        para.GetComponent<GoldenParachute>().Initialize(Random.Range(_data.speed_min, _data.speed_max), c_ground);
        para.GetComponent<BallonDamage>().SetData(Random.Range(_data.gold - 3, _data.gold + 4));
    }
}
