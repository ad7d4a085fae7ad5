/*
 * Spawns a copy of dropToSpawn at this object's position forever, about every delay seconds. Each
 * wait, including a short random first one, is jittered by up to 0.1 seconds either way.
 */
using System.Collections;
using UnityEngine;

public class DropSpawner : MonoBehaviour
{
    public GameObject dropToSpawn;
    public float delay = 2.0f;

    void Start ()
    {
        StartCoroutine(SpawnDrop(delay));
    }

    IEnumerator SpawnDrop(float delay)
    {
        yield return new WaitForSeconds(RandomOffset());

        while (true)
        {
            yield return new WaitForSeconds(delay + RandomOffset());

            Instantiate(dropToSpawn, transform.position, Quaternion.identity);
        }
    }

    float RandomOffset()
    {
        return Random.Range(-0.1f, 0.1f);
    }
}
