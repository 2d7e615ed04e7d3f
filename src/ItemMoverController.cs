/*
 * Loops an item in local space: it starts at targetA, slides toward targetB at speed units per
 * second, and jumps back to targetA on arrival.
 */
using UnityEngine;

public class ItemMoverController : MonoBehaviour
{

    public Transform item; 
    public Transform targetA;
    public Transform targetB;
    public float speed = 5;


    private void Awake()
    {
        item.localPosition = targetA.localPosition;
    }
    private void LateUpdate()
    {
        item.localPosition = Vector3.MoveTowards(item.localPosition, targetB.localPosition, speed * Time.deltaTime);
        if (item.localPosition==targetB.localPosition)
        {
            item.localPosition = targetA.localPosition;
        }
    }
}
