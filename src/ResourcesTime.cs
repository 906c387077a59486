using System.Collections;
using UnityEngine;

/// <summary>
/// The clock that timed resources run by: GameResourcesTime, in Unix seconds, goes up by one each second
/// once it is set.
/// </summary>
public class ResourcesTime : MonoBehaviour
{
    public long GameResourcesTime;

    void Start()
    {
        StartCoroutine(Tick());
    }

    IEnumerator Tick()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // LoadTime sets the clock from a worker thread under the same lock.
            lock (this)
            {
                if (GameResourcesTime > 0)
                {
                    GameResourcesTime = GameResourcesTime + 1;
                }
            }
        }
    }
}
