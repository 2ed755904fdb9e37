/*
 * Fills the shared burger hover pop-up from a BurgerIcon. The name is tinted by whether the icon
 * shows the completed sprite. Each added part gets a visible row with its size, and missing parts
 * have their label and frame deactivated. The cost row appears only when all three parts are
 * present.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BurgerPopUp : MonoBehaviour
{
    public TextMeshProUGUI burgerName;
    public Image icon;
    public TextMeshProUGUI bunSize;
    public TextMeshProUGUI pattySize;
    public TextMeshProUGUI veggieSize;
    public TextMeshProUGUI cost;

    public Image bunFrame;
    public Image pattyFrame;
    public Image veggieFrame;
    public Image costFrame;

    public Color burgerIncomplete;
    public Color burgerComplete;

    public void SetPopUpData(BurgerIcon burgerIcon)
    {
        icon.sprite = burgerIcon.icon.sprite;
        burgerName.text = "Burger";

        // Completion is judged by the copied sprite, which CheckToSetIconAlpha in BurgerIcon sets
        // once all parts are added.
        if(icon.sprite == GameManager.instance.burgerCompletedSprite)
        {
            burgerName.color = burgerComplete;
        }
        else
        {
            burgerName.color = burgerIncomplete;
        }

        if(burgerIcon.bunProperties.isBunAdded)
        {
            bunSize.gameObject.SetActive(true);
            bunFrame.gameObject.SetActive(true);

            bunSize.text = "Bread : " + burgerIcon.bunProperties.bunSize.ToString();
        }
        else
        {
            bunSize.gameObject.SetActive(false);
            bunFrame.gameObject.SetActive(false);
        }

        if (burgerIcon.pattyProperties.isPattyAdded)
        {
            pattySize.gameObject.SetActive(true);
            pattyFrame.gameObject.SetActive(true);

            pattySize.text = "Patty : " + burgerIcon.pattyProperties.pattySize.ToString();
        }
        else
        {
            pattySize.gameObject.SetActive(false);
            pattyFrame.gameObject.SetActive(false);
        }

        if (burgerIcon.veggieCheeseProperty.isVeggieAdded)
        {
            veggieSize.gameObject.SetActive(true);
            veggieFrame.gameObject.SetActive(true);

            veggieSize.text = "Veggie : " + burgerIcon.veggieCheeseProperty.veggieSize.ToString();
        }
        else
        {
            veggieSize.gameObject.SetActive(false);
            veggieFrame.gameObject.SetActive(false);
        }

        // The cost's parent object is toggled, so the whole cost row hides along with its frame.
        if(burgerIcon.bunProperties.isBunAdded && burgerIcon.pattyProperties.isPattyAdded && burgerIcon.veggieCheeseProperty.isVeggieAdded)
        {
            cost.transform.parent.gameObject.SetActive(true);
            costFrame.gameObject.SetActive(true);

            cost.text = "Cost : " + burgerIcon.totalCost.ToString();
        }
        else
        {
            cost.transform.parent.gameObject.SetActive(false);
            costFrame.gameObject.SetActive(false);
        }
    }
}
