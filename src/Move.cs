/*
 * Glides this object toward target at speed units per second each frame; SetTarget starts a glide
 * and SetPos jumps there at once.
 */
using LantaLin.Helper.Singleton;
using UnityEngine;

public class Move : MonoBehaviour
{
    public float speed = 5;
    public Vector3 target;


    private void Awake()
    {
        target = transform.position;
    }
    private void LateUpdate()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }


    public void SetTarget(Vector3 _target)
    {
        target = _target;
    }
    public void SetPos(Vector3 _pos)
    {
        transform.position = target = _pos;
    }
}
