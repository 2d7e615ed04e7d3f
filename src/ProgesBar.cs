/*
 * Animates a bar by moving item's x scale toward a value/max ratio and writes the counts as text,
 * calling an optional callback when the bar arrives.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;

public class ProgesBar : MonoBehaviour
{
    bool move;
    public Transform item;
    public RTLTextMeshPro3D text;
    public float speedFill = 5;
     public Vector2 target;
    UnityAction endAction;

    private void Awake()
    {
        target.x = 0;
        // Starts empty, with x scale 0 and the original y kept.
        target.y = item.localScale.y;
        item.localScale = target;
        move = false;
    }
    private void LateUpdate()
    {
        if (move)
        {
            item.localScale = Vector2.MoveTowards(item.localScale, target, speedFill * Time.deltaTime);
            if (Vector2.Distance(item.localScale, target) == 0)
            {
                move = false;
                if (endAction != null)
                {
                    endAction.Invoke();
                }
            }

        }
    }

    public void Show(int _value,int _max, UnityAction _action = null)
    {
        // Float division gives the fill ratio; for example, 5 of 10 gives 0.5.
        target.x = (_value * 1.0f) / _max;
        text.text =_max.ToString()+"/" + _value.ToString();
        endAction = _action;
        move = true;
    }


    /// <summary>
    /// Editor shortcuts that drive the bar to empty, half and full on a scale of ten.
    /// </summary>
    [ContextMenu("Fill 0")]
    public void Fill0()
    {
        Show(0, 10, null);
    }
    [ContextMenu("Fill 5")]
    public void Fill5()
    {
        Show(5, 10, null);
    }
    [ContextMenu("Fill 10")]
    public void Fill10()
    {
        Show(10, 10, null);
    }
}
