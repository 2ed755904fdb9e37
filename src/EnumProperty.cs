/*
 * Sizes for burger parts and the steps of cooking. None comes first in both, so it is the default
 * value of each.
 */
using UnityEngine;

[System.Serializable]
public enum SizeProperty
{
    None, S, M, L, XL
}

[System.Serializable]
public enum CookState
{
    None, Bun, Patty, Veggie
}
