/*
 * A pooled floating number label: Born sets its value and position and activates it, and GetState
 * tells the pool whether it is in use.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LantaLin.Helper;

public class ShowAddCount : MonoBehaviour, ObjectPoolInterface
{
    public RTLTMPro.RTLTextMeshPro3D text;

    public void Born(Vector2 _startPos, int _Value)
    {
        text.text = _Value.ToString();
        // The Vector2 becomes a 3D position with z set to 0.
        this.transform.position = _startPos;
        this.gameObject.SetActive(true);
    }

    public bool GetState()
    {
        return this.gameObject.activeSelf;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
