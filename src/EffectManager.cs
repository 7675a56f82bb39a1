/*
 * Run effects. Named effects come from the effect pool under GameMountPoint's effect point and
 * follow their target for a time: AddEffectOnceFollow starts a new one each call, AddEffectFollow
 * keeps one per name and only renews its time while it still follows the same target. The team's
 * shield is one ItemPrefabs/tx_shield object whose time a new call renews.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager
{
    private static EffectManager _instance = null;
    public static EffectManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new EffectManager();
        }
        return _instance;
    }

    Dictionary<string, EffectFollow> m_follows = new Dictionary<string, EffectFollow>();
    EffectShield m_shield;

    // height: metres above the target; time: seconds; forward: metres along the target's facing.
    public EffectFollow AddEffectOnceFollow(string name, Transform target, float height = 0f, float time = 1f, bool isFollow = true, float forward = 0f)
    {
        GameObject go = LoadTools.CreatePoolPrefab(GlobalData.EffectPoolName, name, target.position, GameMountPoint.Instance.m_effectTargetPoint);
        EffectFollow effect = go.GetComponent<EffectFollow>();
        if (!effect)
        {
            effect = go.AddComponent<EffectFollow>();
        }
        effect.SetFollow(target, height, forward, isFollow);
        effect.SetTime(time);
        return effect;
    }

    public EffectFollow AddEffectFollow(string name, Transform target, float height, int seconds, bool isFollow)
    {
        EffectFollow effect;
        if (m_follows.TryGetValue(name, out effect) && effect && effect.IsFollowing(target))
        {
            effect.SetTime(seconds);
            return effect;
        }
        effect = AddEffectOnceFollow(name, target, height, seconds, isFollow);
        m_follows[name] = effect;
        return effect;
    }

    public void AddEffectShield(Transform target, int seconds)
    {
        if (!m_shield)
        {
            GameObject go = LoadTools.CreatePrefab("ItemPrefabs/tx_shield", target.position, GameMountPoint.Instance.m_effectTargetPoint);
            m_shield = go.GetComponent<EffectShield>();
            if (!m_shield)
            {
                m_shield = go.AddComponent<EffectShield>();
            }
            m_shield.SetTransform(target);
        }
        m_shield.SetTime(seconds);
    }
}
