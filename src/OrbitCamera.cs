/*
 * Plays an animation clip loaded from Resources on the CloseCamera child, then destroys the whole
 * object once the clip ends. Awake caches that child and its Camera. PlayAni gets or adds an
 * Animation component, removes any earlier clip, and adds and plays the new one under its name.
 * Update then waits until IsPlaying turns false, shows the battle UI again and destroys the
 * object.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour
{	
	private string m_name = string.Empty;
	
	private Animation m_curAnim;
	private GameObject m_cameraRoot;
    private Camera m_camera;
    private Transform m_transform;
    bool m_IsPlay = false;

    private void Awake()
    {
        m_transform = transform;
        m_cameraRoot = m_transform.FindChild("CloseCamera").gameObject;
        m_camera = m_cameraRoot.GetComponent<Camera>();
    }

    private void OnDestroy()
    {


    }
	
	void Start () {
		
	}


    void PlayCameraAct()
    {
 
    }

    /// <summary>
    /// Each call replaces the previous clip, because StopAni removes it by the stored name; a path
    /// with no resource leaves nothing playing.
    /// </summary>
    public void PlayAni(string aniName)
    {
        if (m_curAnim == null && m_cameraRoot != null)
        {
            m_curAnim = m_cameraRoot.GetComponent<Animation>();
            if (m_curAnim == null)
                m_curAnim = m_cameraRoot.AddComponent<Animation>();
        }

        StopAni();
        if (m_curAnim != null)
        {
            AnimationClip clip = LoadAniClip(aniName);
            if (clip != null)
            {
                if (m_camera != null)
                {
                }
                m_curAnim.enabled = true;
                m_curAnim.AddClip(clip, aniName);

                m_name = aniName;
                m_curAnim.Play(aniName);
                m_IsPlay = true;
            }
        }
    }

    public void StopAni()
    {
        if (m_curAnim != null && m_name.Length > 0)
        {
            m_curAnim.Stop();
            m_curAnim.RemoveClip(m_name);
            m_name = string.Empty;
        }
    }

    public Camera GetCamera()
    {
        return m_camera;
    }

    public void EnableCamera(bool value)
    {
        if (m_camera != null)
            m_camera.enabled=value;
        else
            Debugger.LogWarning("Camera is null !");
    }

	/// <summary>
	/// Returns an instantiated copy; an asset that is not an AnimationClip makes the as-cast yield
	/// null, so PlayAni skips it.
	/// </summary>
	AnimationClip LoadAniClip(string path)
	{
		UnityEngine.Object obj = Resources.Load(path);
		if (obj == null)
		{
			return null;
		}
		return Instantiate(obj) as AnimationClip;
	}
    private void Update()
    {
        if (m_IsPlay)
        {
            if (!m_curAnim.IsPlaying(m_name))
            {
                m_IsPlay = false;
                m_curAnim.Stop();
                m_curAnim.RemoveClip(m_name);
                m_name = string.Empty;
                BattleUIManager.Instance.ShowBattleUI(true);
                Destroy(gameObject);
            }
        }
    }

	/// <summary>
	/// Cuts the name at the first "(Clone)", e.g. "Cam(Clone)" becomes "Cam"; a name that starts
	/// with it is left unchanged.
	/// </summary>
	public string RemoveCloneString(string name)
	{
		int index = name.IndexOf("(Clone)");
		if (index > 0)
		{
			name = name.Substring(0, index);
		}
		return name;
	}
}
