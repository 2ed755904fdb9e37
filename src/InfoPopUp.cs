/*
 * Holds the shared pop-up's icon, name and description, which SetPopUpData overwrites together.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class InfoPopUp : MonoBehaviour
{
    public TextMeshProUGUI itemName;
    public Image icon;
    public TextMeshProUGUI description;

    public void SetPopUpData(Sprite _icon,string _itemName,string _itemDescription)
    {
        icon.sprite = _icon;
        itemName.text = _itemName;
        description.text = _itemDescription;
    }
   
}
