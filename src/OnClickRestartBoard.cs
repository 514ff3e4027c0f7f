/*
 * Restarts the board on click when game input is on and the restart controller allows it, holding
 * the slider-activating flag for half a second so repeat clicks are ignored.
 */
using System.Collections;
using UnityEngine;

public class OnClickRestartBoard : MonoBehaviour
{
    private void OnClick()
    {
        if (MenuManager.GameInputEnabled)
        {
            if (RestartController.Instance.CanRestart() && !RestartController.Instance.IsSliderActivating)
            {
                StartCoroutine(RestartBoard());
            }
        }
    }

    private IEnumerator RestartBoard()
    {
        RestartController.Instance.SetSliderActivating(true);
        RestartController.Instance.PerformRestart();
        yield return new WaitForSeconds(0.5f);
        RestartController.Instance.SetSliderActivating(false);
    }
}
