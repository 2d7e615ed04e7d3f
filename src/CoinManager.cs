/*
 * Pools 20 coins and launches one from a start point toward a cached target, handing it the end
 * callback.
 */
using LantaLin.Helper;
using UnityEngine;
using UnityEngine.Events;

public class CoinManager : MonoBehaviour
{
    public CoinController prefabCoin;
    public ObjectPool<CoinController> pool;


    public Transform target;
    Vector3 targetPos;
    public void Init()
    {
        // Init must run before Born, which relies on both the pool and this position.
        targetPos = Camera.main.ScreenToWorldPoint(target.position);
        pool = new ObjectPool<CoinController>(prefabCoin,transform,20);
        pool.HideAll();
    }

    public void Born(Vector2 _startPos,UnityAction _endAction)
    {
        pool.EmptyObject.Born(_startPos,targetPos,_endAction);
    }
}
