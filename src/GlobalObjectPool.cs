using System.Collections.Generic;
using UnityEngine;

// Pool of the small effects the garden and the match-3 board spawn often: reward flies (coins, diamonds, fish, xp,
// charms), star bursts, fireworks, and the fading item images of the shop. Each kind is the prefab
// Resources/prefabs/pool/<name>; a returned object is kept inactive under the pool until it is asked for again.
public class GlobalObjectPool : Singleton<GlobalObjectPool>
{
    public enum objectsIndex
    {
        coinFly,
        diamondFly,
        fish,
        xp,
        dogCharm,
        clothCharm,
        starFire,
        fireworkShooter,
        firework_A,
        firework_B,
        firework_C
    }

    public enum objectFade
    {
        items
    }

    public const string PREFAB_PATH = "prefabs/pool/";

    private readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();

    // An active object of that kind; its particle systems play at once, or wait for the caller's Play when playParticles is false.
    public GameObject getFromPool(objectsIndex index, bool playParticles)
    {
        GameObject go = Take(index.ToString());
        foreach (ParticleSystem particle in go.GetComponentsInChildren<ParticleSystem>(true))
        {
            if (playParticles)
            {
                particle.Play();
            }
            else
            {
                particle.Stop();
            }
        }
        return go;
    }

    public void returnToPool(GameObject go, objectsIndex index)
    {
        Put(go, index.ToString());
    }

    public GameObject getFromPoolFade(objectFade index)
    {
        return Take("fade_" + index);
    }

    public void ReturnToPoolFade(GameObject go, objectFade index)
    {
        Put(go, "fade_" + index);
    }

    private GameObject Take(string key)
    {
        GameObject go = null;
        Stack<GameObject> pool;
        if (pools.TryGetValue(key, out pool))
        {
            while (go == null && pool.Count > 0)
            {
                go = pool.Pop();
            }
        }
        if (go == null)
        {
            go = (GameObject)Instantiate(Resources.Load<GameObject>(PREFAB_PATH + key), transform);
        }
        go.SetActive(true);
        return go;
    }

    private void Put(GameObject go, string key)
    {
        if (go == null)
        {
            return;
        }
        Stack<GameObject> pool;
        if (!pools.TryGetValue(key, out pool))
        {
            pool = new Stack<GameObject>();
            pools.Add(key, pool);
        }
        go.SetActive(false);
        go.transform.SetParent(transform);
        if (!pool.Contains(go))
        {
            pool.Push(go);
        }
    }
}
