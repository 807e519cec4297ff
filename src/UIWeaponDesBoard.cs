/*
 * Shows a weapon description popup. Refresh reads the weapon's config fields (star quality, name
 * and introduction, plus the skill name and description when skill_ID is positive) and writes them
 * as rich text to the label. The close button destroys the parent object immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UIWeaponDesBoard : MonoBehaviour {

	private Button closeBtn;
	private Text desTxt;

	private StringBuilder builder;

	void Awake () {
		builder = new StringBuilder ();
		closeBtn = transform.Find ("PanelBg/shopSuccess/CloseButton").GetComponent<Button>();
		desTxt = transform.Find ("PanelBg/shopSuccess/buySuccessText").GetComponent<Text>();
		closeBtn.onClick.AddListener(()=>{
			DestroyImmediate(transform.parent.gameObject);
		});
	}

	public void Refresh(string dataID) {
		int quality = wpnConfig.Instance ().getIntById (dataID, "highest_star");
		string name = wpnConfig.Instance ().getById (dataID, "wpn_name");
		string des = wpnConfig.Instance ().getById (dataID, "wpn_introduce");
		// The color tags render only if the Text component has rich text enabled: quality and
		// headings appear orange, body text grey.
		builder.Append ("<color=#FFA300>");
		builder.Append (quality.ToString ());
		builder.Append ("星品质</color>");
		builder.Append ("  ");
		builder.Append (name);
		builder.Append ("\n<color=#AFAFAF>");
		builder.Append (des);
		builder.Append ("</color>");
		
		int skillId = wpnConfig.Instance ().getIntById (dataID, "skill_ID");
		// A skill_ID of zero or less adds no skill section.
		if (skillId > 0) {
			string skillDes = SkillConfig.Instance ().getById (skillId.ToString (), "skill_describe");
			string skillName = SkillConfig.Instance ().getById (skillId.ToString (), "skill_name");
			builder.Append ("\n\n<color=#FFA300>技能</color>  ");
			builder.Append (skillName);
			builder.Append ("\n<color=#AFAFAF>");
			builder.Append (skillDes);
			builder.Append ("</color>");
		}
		desTxt.text = builder.ToString ();
	}

	/// <summary>
	/// Sets the label text directly, without using the builder.
	/// </summary>
	public void RefreshDes(string des) {
		desTxt.text = des;

	}
}
