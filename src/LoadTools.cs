/*
 * Static helpers that spawn objects from named PoolManager pools, load and instantiate prefabs and
 * materials from Resources, and destroy objects at once or after a delay. The pool helpers look up
 * the pool by name on every call. The Resources helpers log an error when a path loads nothing.
 * AnimatorPlayEnd is a polling check for whether a named state on layer 0 has played through.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class LoadTools : MonoBehaviour {

	/// <summary>
	/// Create the PoolPrefab from scene.
	/// </summary>
	public static GameObject CreatePoolPrefab(string pool_name, string  name, Vector3 pos, GameObject node)
	{
        // Position is set before parenting, and SetParent keeps world position by default, so pos
        // is a world position either way.
        GameObject go = PoolManager.Pools[pool_name].Spawn(name).gameObject;
        go.transform.position = pos;
        if (node != null)
        {
            go.transform.SetParent(node.transform);
        }
        return go;
	}
    public static void CreatePoolPrefab2(string pool_name, string name, Vector3 pos, GameObject node)
    {
        GameObject go = PoolManager.Pools[pool_name].Spawn(name).gameObject;
        go.transform.position = pos;
        if (node != null)
        {
            go.transform.SetParent(node.transform);
        }
    }

	/// <summary>
	/// Destroies the pool prefab.
	/// </summary>
	public static void DestroyAllPoolPrefab(string pool_name)
	{
            PoolManager.Pools[pool_name].DespawnAll();
	}
    
    /// <summary>
    /// Destroies the pool prefab.
    /// </summary>
    public static void DestroyPoolPrefab(string pool_name,GameObject node)
    {
        PoolManager.Pools[pool_name].Despawn(node.transform);
    }

    /// <summary>
    /// Destroies the pool prefab.
    /// </summary>
    public static void DestroyPoolPrefab(string pool_name, GameObject node,float seconds)
    {
        PoolManager.Pools[pool_name].Despawn(node.transform, seconds);
    }
	/// <summary>
	/// Create the prefab from scene.
	/// </summary>
	public static GameObject CreatePrefab(string datapath, Vector3 pos, GameObject node)
	{
        // Loads as GameObject, so a path that names another asset type also returns null and takes
        // the error branch.
        Object obj = Resources.Load(datapath, typeof(GameObject));
        if (obj)
        {
            GameObject go = (GameObject)Instantiate(obj, pos, Quaternion.identity);

            if (node != null)
            {
                go.transform.SetParent(node.transform);
            }
            if (go == null)
            {
                Debug.LogError(" the prefab create failed!!!!!!");
            }

            return go;
        }
        else
        {
            Debug.LogError(" datapath failed!!!!!! [" + datapath + "]");
        }
        return null;
	}

    public static GameObject CreateUIPrefab(string path,Vector2 pos ,GameObject parent)
    {
        // The load result is not checked for null here, so the path must name a GameObject prefab.
        GameObject go = Instantiate(Resources.Load(path, typeof(GameObject)) as GameObject);
        go.transform.SetParent(parent.transform);
        go.transform.GetComponent<RectTransform>().anchoredPosition = pos;
        // SetParent keeps world scale by default, which changes the local scale under a scaled
        // canvas; resetting it to one keeps the prefab at its authored size.
        go.transform.localScale = Vector3.one;

        return go;
    }

    /// <summary>
    /// Destroies the prefab.
    /// </summary>
    public static void DestroyPrefab(GameObject node)
    {
        Destroy(node);
    }

    /// <summary>
    /// Destroies the prefab.
    /// </summary>
    public static void DestroyPrefab(GameObject node,float time)
    {
        Destroy(node,time);
    }



    public static bool AnimatorPlayEnd(Animator animator, string name)
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // normalizedTime counts completed loops, so a looping state passes 1 after its first loop
        // and stays true from then on; only layer 0 is checked.
        if (stateInfo.normalizedTime > 1f && stateInfo.IsName(name))
        {
            return true;
        }
        return false;
    }


    public static void ChanageMaterials(GameObject gameobject, string path_name)
    {
        if (!gameobject)
        {
            Debug.LogError(" ChanageMaterials gameobject is null     !!!!!! [" + gameobject + "]");
        }
        Object obj = Resources.Load(path_name);
        if (obj)
        {
            // Renderer.material gives this renderer its own material instance rather than changing
            // the shared asset.
            gameobject.GetComponent<Renderer>().material = (Material)obj;
        }
        else
        {
            Debug.LogError(" datapath failed!!!!!! [" + path_name + "]");
        }
    }
}
