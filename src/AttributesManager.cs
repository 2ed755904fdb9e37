/*
 * Keeps money and the bun, patty and veggie totals as floats and shows each in its own TextMeshPro
 * label. Each Update* method adds a signed amount to one counter and then rewrites all four
 * labels. Start writes them once, so the labels match the inspector values from the first frame.
 */
using TMPro;
using UnityEngine;

public class AttributesManager : MonoBehaviour
{
    public TextMeshProUGUI money;
    public TextMeshProUGUI totalBun;
    public TextMeshProUGUI totalPatty;
    public TextMeshProUGUI totalVeggie;

    public float _money;
    public float _totalBun;
    public float _totalPatty;
    public float _totalVeggie;

    void Start()
    {
        UpdateAttributes();
    }

    /// <summary>
    /// Concatenating with "" turns each float into text with the default number format.
    /// </summary>
    public void UpdateAttributes()
    {
        money.text = "" + _money;
        totalBun.text = "" + _totalBun;
        totalPatty.text = "" + _totalPatty;
        totalVeggie.text = "" + _totalVeggie;
    }

    public void UpdateMoney(float _moneyToAdd)
    {
        _money += _moneyToAdd;

        UpdateAttributes();
    }

    public void UpdateBun(float _bunToAdd)
    {
        _totalBun += _bunToAdd;

        UpdateAttributes();
    }

    public void UpdatePatty(float _pattyToAdd)
    {
        _totalPatty += _pattyToAdd;

        UpdateAttributes();
    }

    public void UpdateVeggie(float _veggieToAdd)
    {
        _totalVeggie += _veggieToAdd;

        UpdateAttributes();
    }
}
