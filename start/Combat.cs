using System.Linq;
using UnityEngine;
using static Start.Scenes;

namespace Start
{
    // Combat: the boss models, the boss skills' effect prefabs.
    public static partial class Prefabs
    {
        static partial void RegisterCombat()
        {
            foreach (string model in new[] { "Boss_XiaoZi", "Boss_WenZi", "Boss_GeminiA", "Boss_GeminiB" })
                Resources.RegisterPrefab(GlobalData.s_monsterPath + model, () => Boss(model));
            // The laser: its ray hurts the heroes it reaches once BossSkill turns its collider on.
            Resources.RegisterPrefab("ItemPrefabs/boss_tx_jineng1_xiaozi", () =>
            {
                GameObject go = Obj("boss_tx_jineng1_xiaozi");
                GameObject ray = Obj("ray", go.transform);
                Add<BoxCollider>(ray, b => { b.isTrigger = true; b.center = new Vector3(0, 0, 30); b.size = new Vector3(2, 2, 60); });
                Add<BossSkillTrigger>(ray);
                return go;
            });
            Resources.RegisterPrefab("ItemPrefabs/tx_boss_shield", () => { GameObject go = Obj("tx_boss_shield"); Add<EffectShield>(go); return go; });
        }

        /// <summary>A boss of BossData (boss_model): its class (Boss_XiaoZi holds BossXiaoZi ...), BossSkill, the animator
        /// with the boss's clips, the entry, death and revive camera animations with the skill camera, and the hit box two
        /// levels down, as GameMountPoint puts the hit effect on the hit box's grandparent. The boss is tagged Boss as its
        /// hit box is (its bullets take its tag). The flying boss's model sits 9 m above its root: on the ground its root
        /// is at -9, in the sky at -4.</summary>
        static GameObject Boss(string name)
        {
            GameObject go = Obj(name);
            go.tag = GlobalData.BossTagName;
            Animator animator = Add<Animator>(go);
            BossAnimatorAsset.Set(go, animator);
            Transform model = Obj("model", go.transform).transform;
            GameObject hit = Obj("HitBox", model);
            hit.tag = GlobalData.BossTagName;
            float y = name == "Boss_WenZi" ? 10 : 2;
            Add<BoxCollider>(hit, b => { b.isTrigger = true; b.center = new Vector3(0, y, 0); b.size = new Vector3(4, 4, 3); });
            Add<BossSkill>(go);
            BossBase boss = (BossBase)go.AddComponent(typeof(BossBase).Assembly.GetType(name.Replace("_", "")));
            boss.cameraAnima = Clip(go.transform, "cameraAnima", 2f);
            boss.cameraAnima_Death = Clip(go.transform, "cameraAnima_Death", 2f);
            boss.cameraAnima_FuHuo = Clip(go.transform, "cameraAnima_FuHuo", 2f);
            boss.skillCamera = Add<Camera>(Obj("skillCamera", go.transform, false));
            return go;
        }
    }

    /// <summary>Stands in for a boss's animator controller asset: the clip each value of "State" plays (a second long,
    /// as the stand-in animator runs a state) and the animation events the attack clips send to the boss.</summary>
    public class BossAnimatorAsset : MonoBehaviour
    {
        static readonly (int state, string clip, string[] events)[] Clips =
        {
            (GameRoleState.STATE_ATTACK, "Attack", new[] { "AddBullet_Attack" }),
            (GameRoleState.STATE_HIT, "Hit", new string[0]),
            (GameRoleState.STATE_ENTRY, "ChuChang", new string[0]),
            (GameRoleState.STATE_FuHuo, "FuHuo", new string[0]),
            (GameRoleState.STATE_DEAD, "Dead", new string[0]),
            (GameRoleState.STATE_SKILL, "Skill", new[] { "AddBullet_Skill" }),
            (GameRoleState.STATE_TURNLEFT, "MoveLeft", new string[0]),
            (GameRoleState.STATE_TURNRIGHT, "MoveRight", new string[0]),
            (GameRoleState.STATE_ATTACK_THREE_COMBO, "SanLianji", new[] { "AddBullet_SanLianJi", "AddBullet_SanLianJi", "AddBullet_SanLianJi" }),
            (GameRoleState.STATE_SKILL_LUOHUOQIU, "LuoHuoQiu", new[] { "AddBullet_LuoHuoQiu" }),
            (GameRoleState.STATE_IDLE, "Idle", new string[0]),
        };
        public Animator animator;
        int m_state = int.MinValue;
        int m_playing = -1;
        int m_sent;

        public static void Set(GameObject go, Animator animator)
        {
            animator.runtimeAnimatorController = new RuntimeAnimatorController
            {
                animationClips = Clips.Select(c => new AnimationClip { name = c.clip, length = 1 }).ToArray()
            };
            go.AddComponent<BossAnimatorAsset>().animator = animator;
        }

        void Update()
        {
            int state = animator.GetInteger("State");
            if (state != m_state)
            {
                m_state = state;
                m_playing = System.Array.FindIndex(Clips, c => c.state == state);
                m_sent = 0;
                if (m_playing >= 0) animator.Play(Clips[m_playing].clip, 0, 0);
                return;
            }
            if (m_playing < 0) return;
            // The events lie evenly over the clip: one at its middle, three at a quarter, a half and three quarters.
            string[] events = Clips[m_playing].events;
            float t = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
            while (m_sent < events.Length && t >= (m_sent + 1f) / (events.Length + 1))
                SendMessage(events[m_sent++]);
        }
    }
}
