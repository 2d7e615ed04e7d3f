/*
 * Born places and activates the coin; LateUpdate then moves it toward its target each frame and,
 * on arrival, deactivates it and invokes the stored end action.
 */
using LantaLin.Helper;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A pooled coin that flies to its target, then hides and runs its end action.
/// </summary>
public class CoinController : MonoBehaviour, ObjectPoolInterface
{
    public float speed = 10;
    Vector3 target;
    UnityAction endAction;

    public void Born(Vector2 _startPos, Vector3 _target, UnityAction _endAction)
    {
        // The start is a Vector2, so the coin always begins at z 0.
        transform.position = _startPos;
        target = _target;
        endAction = _endAction;
        gameObject.SetActive(true);
    }

    private void LateUpdate()
    {
        // MoveTowards never overshoots, so the coin lands exactly on the target and the equality
        // check below fires; speed is in units per second.
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (transform.position == target)
        {
            // Hiding first deactivates the object, so LateUpdate stops before the end action runs.
            Hide();
            endAction?.Invoke();
        }
    }

    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
