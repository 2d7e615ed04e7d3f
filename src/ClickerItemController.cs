/*
 * Runs the assigned action whenever this object's collider is clicked.
 */
using UnityEngine;
using UnityEngine.Events;

public class ClickerItemController : MonoBehaviour
{
    public BoxCollider2D box;
    public UnityAction action;
    public void OnMouseDown()
    {
        action.Invoke();
    }
}
