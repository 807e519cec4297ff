using UnityEngine;

/// <summary>
/// The tips board offering to buy a battle item; ItemData holds what it shows of the item
/// (item_use table: describe, pack size, name, price, type).
/// </summary>
public class BuyItemTips : MonoBehaviour
{
    public struct ItemData
    {
        public string m_Des;
        public int m_Num;
        public string m_Name;
        public int m_Price;
        public int m_Type;
    }
}
