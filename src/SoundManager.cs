/*
 * Keeps the object this script sits on alive across scene loads, such as the load in RestartGame.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
