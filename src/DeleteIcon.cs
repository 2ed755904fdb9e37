/*
 * A data-only component holding a revenue percentage and the slot's ItemDetail, with no behaviour
 * of its own.
 */
using UnityEngine;

public class DeleteIcon : MonoBehaviour
{
    public float deleteRevenuePercentage;
    public ItemDetail deleteItemDetail;
}
