/*
 * Shows a warning text, then hides this object after 4 seconds of scaled time. The object must be
 * active when SetWarning is called, since a coroutine cannot start on an inactive object.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WarningManager : MonoBehaviour
{
    public TextMeshProUGUI warningTxt;
    private IEnumerator warningRoutine;

    public void SetWarning(string warning)
    {
        if (warningRoutine != null)
        {
            StopCoroutine(warningRoutine);
        }
        warningRoutine = SetWarningWithDelay(warning);
        StartCoroutine(warningRoutine);
    }

    IEnumerator SetWarningWithDelay(string warning)
    {
        warningTxt.text = warning;
        yield return new WaitForSeconds(4f);
        this.gameObject.SetActive(false);
    }
}
