/*
 * A debris list screen. OnEnable builds one WeaponCompositionItem per entry in
 * WeaponCompositionManager.debrisList, selects the first, and registers the button and
 * PLAYERDATACHANGE handlers, which OnDisable removes again. A data-change event requests fresh
 * debris data over HTTP, stores it in the manager, and refreshes the rows and, if it is open, the
 * UISell panel. Sell opens UISell for the selected row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using pvp;
using Network;
using ProtoBuf;

public class WeaponCompositionBoard : MonoBehaviour
{
    GridLayoutGroup m_grid;
    Button m_sellButton;
	Button m_plunderButton;
    Button m_closeButton;
	Text m_plunderNumText;
    public GameObject Item;
    private List<WeaponCompositionItem> itemList;
    private WeaponCompositionItem selectItem;
    private UISell sellItem;

    void Awake()
    {
		// Awake runs before the first OnEnable, so these lookups are ready when AddData builds
		// rows.
		m_grid = transform.Find("ContentBG/ScrollRect/Grid").GetComponent<GridLayoutGroup>();
        m_sellButton = transform.Find("SellButton").GetComponent<Button>();
        m_closeButton = transform.Find("CloseButton").GetComponent<Button>();
        sellItem = transform.Find("UISell").GetComponent<UISell>();
		m_plunderButton = transform.Find("PlunderButton").GetComponent<Button>();
		m_plunderNumText = transform.Find("PlunderNumText").GetComponent<Text>();
    }

    private void AddData()
    {        
        List<Debris> datas = WeaponCompositionManager.Instance.debrisList;
        if (itemList != null)
        {
            foreach (WeaponCompositionItem oldItem in itemList)
            {
                if (oldItem != null) Destroy(oldItem.gameObject);
            }
        }
        itemList = new List<WeaponCompositionItem>();
        for (int i = 0; i < datas.Count; i++ )
        {
            GameObject g = Instantiate(Item) as GameObject;
            g.transform.SetParent(m_grid.transform);
            g.transform.localPosition = Vector3.zero;
            g.transform.localEulerAngles = Vector3.zero;
            g.transform.localScale = Vector3.one;
            WeaponCompositionItem wcItem = g.GetComponent<WeaponCompositionItem>();
			// wcItem is declared inside the loop, so each listener selects its own row and
			// deselects the one selected before.
			wcItem.GetComponent<Button>().onClick.AddListener(()=>
			{
					if (selectItem!=null)
					{
						selectItem.CacelSelect();
					}
					selectItem = wcItem;
				selectItem.SelectItem();
					m_plunderButton.interactable = false;
			});
            wcItem.RefreshData(datas[i]);
            itemList.Add(wcItem);
        }

    }

	/// <summary>
	/// Items are created on every enable; rows left from a previous enable are destroyed first.
	/// </summary>
	void OnEnable(){
		AddData ();

		// The first row starts selected; the plunder button ends non-interactable on both
		// branches.
		if(itemList.Count>0)
		{
			selectItem = itemList[0];
			selectItem.SelectItem();
			m_plunderButton.interactable = false;
		}
		else
		{
			selectItem = null;

			m_plunderButton.interactable = true;
			m_plunderButton.interactable = false;
		}

		m_plunderNumText.text = "剩余掠夺次数: " + 0;
		// Listeners added here are removed in OnDisable, so repeated enable cycles do not stack
		// handlers.
		m_sellButton.onClick.AddListener(Sell);
		
		m_plunderButton.onClick.AddListener(()=>{
		});

		m_closeButton.onClick.AddListener(Close);
		vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, OnDataChange);
	}
	
	void OnDisable(){
		if(selectItem!=null) selectItem.CacelSelect();
		m_sellButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
		m_plunderButton.onClick.RemoveAllListeners();
		vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, OnDataChange);
	}
	
	void OnDataChange ()
	{
		WeaponComposition ();
	}
	
	void WeaponComposition ()
	{
		// The response is handled in OnWeaponComposition.
		uint cmd = 100034u;
		GetGunDebrisReq req = new GetGunDebrisReq ();
		req.uid = SaveManager.Instance.GetUID ();
		HttpUtility.Instance.HttpRequest (3,false,false,cmd,req, OnWeaponComposition);
	}
	void OnWeaponComposition (uint cmd, byte[] content)
	{
		GetGunDebrisRes req=Network.PackCodec.Deserialize<GetGunDebrisRes>(content);
		if (req!=null) {
			if (req.status==0) {
				WeaponCompositionManager.Instance.InitData(req);
				List<pvp.Debris> debriList = WeaponCompositionManager.Instance.debrisList;
				// Rows are refreshed by index, so the new debrisList needs at least as many
				// entries as itemList, or the index throws ArgumentOutOfRangeException.
				for (int i=0;i<itemList.Count;i++) {
					itemList[i].RefreshData(debriList[i]);
				}
				// Refills an open sell dialog so its stock matches the new data, which also resets
				// its chosen count.
				if (sellItem.gameObject.activeSelf) {
					sellItem.UpdateUI ("出售碎片",selectItem.curData.id, selectItem.curData.num);
				}
			}

		}
		else{
			// A null result closes the whole screen; a non-zero status leaves everything as it
			// was.
			Close();
		}
	}

    void Close()
    {

        // Destroys the parent, so the board and its container go together.
        Destroy(transform.parent.gameObject);
    }

    void Sell()
    {
        // Sell does nothing when no row is selected.
        if (selectItem == null)
            return;
        sellItem.gameObject.SetActive(true);
        sellItem.UpdateUI("出售碎片",selectItem.curData.id, selectItem.curData.num);
    }

}
