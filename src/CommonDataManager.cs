/*
 * Holds the shared pop-ups and warning manager behind a static instance. The first instance to run
 * Awake wins, and later ones leave instance unchanged without being destroyed.
 */
using UnityEngine;

public class CommonDataManager : MonoBehaviour
{
    public static CommonDataManager instance;
    public BurgerPopUp burgerPopUp;
    public InfoPopUp infoPopUp;
    public CustomerPopUp customerPopUp;
    public WarningManager warningManager;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

}
