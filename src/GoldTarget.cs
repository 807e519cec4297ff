using UnityEngine;

/// <summary>
/// Put on objects that drop gold; each GOLDEFFECTCREATE event shows a coin on the HUD over the
/// object, which flies to the gold counter and adds its amount there (GoldEffectIn2D).
/// </summary>
public class GoldTarget : MonoBehaviour
{
    void Awake()
    {
        vp_TargetEvent<int>.Register(gameObject, EventName.GOLDEFFECTCREATE, GoldEffectCreate);
    }

    void OnDestroy()
    {
        vp_TargetEvent<int>.Unregister(gameObject, EventName.GOLDEFFECTCREATE, GoldEffectCreate);
    }

    public virtual void GoldEffectCreate(int _num)
    {
        if (!gameObject || !enabled || !gameObject.activeSelf)
            return;
        Vector3 pos = transform.position + transform.up * 1.5f;
        if (Camera.main != null)
        {
            pos = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);
        }
        GameObject effect = ResoucesLoading.Instance.Instantiate(ResoucesLoading.GoldEffect2D, pos, Quaternion.identity);
        effect.transform.SetParent(BattleUIManager.Instance.JoyRoot, true);
        vp_TargetEvent<int>.Send(effect, EventName.SETDATA, _num, vp_TargetEventOptions.DontRequireReceiver);
        GoldEffectIn2D gold = effect.GetComponent<GoldEffectIn2D>();
        if (gold != null)
        {
            gold.Init();
        }
    }
}
