/*
 * Shows wheel prize amounts in labels keyed by prize type. Awake binds six labels in a fixed
 * order, so Init must run after it. Init writes each value that has a bound label. For the magic
 * box, it formats the text by the extension type and shows the extra texture only when the type is
 * not discount.
 */
using System.Collections.Generic;
using UnityEngine;

public class WheelWinManager : MonoBehaviour
{
    [SerializeField]
    UILabel[] m_WinLbls;
    [SerializeField]
    UITexture m_WBS;

    Dictionary<WheelWin, UILabel> m_map = new Dictionary<WheelWin,UILabel>();

    void ShowWBS(bool show)
    {
        m_WBS.gameObject.SetActiveRecursively(show);
    }

    internal static string GetWinText(string val, WheelWinExt ext)
    {
        var text = string.Empty;
        
        // With discount, val "20" gives the localized discount title, a newline and " +20%";
        // otherwise it gives "+20".
        if (ext == WheelWinExt.discount)
        {
            text = Localization.instance.GetEx("lbl_discount") + "\n +" + val + "%";
        }
        else
        {
            text = "+" + val;
        }

        return text;
    }
    internal void Init(Dictionary<WheelWin, int> values, WheelWinExt ext)
    {
        foreach (var pair in values)
        {
            // Prize keys that were not bound in Awake are skipped.
            if (m_map.ContainsKey(pair.Key))
            {
                if (pair.Key == WheelWin.magic_box)
                {
                    if (ext == WheelWinExt.discount)
                    {
                        ShowWBS(false);
                    }
                    else
                    {
                        ShowWBS(true);
                    }
                    m_map[pair.Key].text = GetWinText(pair.Value.ToString(), ext);
                }
				else
				{
                    m_map[pair.Key].text = pair.Value.ToString();
				}
            }
        }
    }

    void Awake()
    {
        // m_WinLbls needs at least six entries, in this order.
        m_map[WheelWin.crystals] = m_WinLbls[0];
        m_map[WheelWin.treasury] = m_WinLbls[1];
        m_map[WheelWin.magic_box] = m_WinLbls[2];
        m_map[WheelWin.wild] = m_WinLbls[3];
        m_map[WheelWin.bonus] = m_WinLbls[4];
        m_map[WheelWin.scatter] = m_WinLbls[5];
    }
}
