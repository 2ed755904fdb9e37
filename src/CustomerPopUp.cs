/*
 * Fills the customer hover pop-up from a customer slot: the name comes from burgerDetail.itemName,
 * the icon is copied, and the three required sizes go on separate lines. Sizes are printed
 * whatever the added flags say, so an unset part shows "None".
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CustomerPopUp : MonoBehaviour
{
    public TextMeshProUGUI _name;
    public Image icon;
    public TextMeshProUGUI requirements;

    public void SetPopUpData(BurgerIcon customerIcon)
    {
        _name.text = customerIcon.burgerDetail.itemName;
        icon.sprite = customerIcon.icon.sprite;

        requirements.text = "Bread : " + customerIcon.bunProperties.bunSize.ToString() + "\nPatty : " + customerIcon.pattyProperties.pattySize.ToString() + "\nVeggie : " + customerIcon.veggieCheeseProperty.veggieSize.ToString();
    }
}
