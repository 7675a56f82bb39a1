/*
 * A current and a previous integer state for a character, changed through SetState, with named
 * constants for the states.
 */
using UnityEngine;

public class GameRoleState
{
    // 角色状态机

    public const int STATE_NULL = 100; // 空

    public const int STATE_IDLE = 99; // 待机

    public const int STATE_HELP = 98; // 助战界面

    public const int STATE_UPGRADE = -1; // 升级

    /// <summary>
    /// Run states count up from 0, while idle, help and null sit at 98 to 100 and upgrade at -1. A
    /// new instance starts at 0, STATE_RUN, because int properties default to 0.
    /// </summary>
    public const int STATE_RUN = 0;  // 奔跑

    public const int STATE_ATTACK = 1; // 近战攻击

    public const int STATE_WAIT_ATTACK = 2; // 延时近战攻击

    public const int STATE_HIT = 3; // 受击

    public const int STATE_ENTRY = 4; // 出场

    public const int STATE_FuHuo = 5; // 复活

    public const int STATE_RUNATTACK = 6; // 跑攻击

    public const int STATE_DEAD = 7; // 死亡
    public const int STATE_DEADFLY = 8;
    public const int STATE_LOOKFOR = 9;
    public const int STATE_JUMP = 10;
    public const int STATE_SKILL = 11;
    public const int STATE_EAT = 12; // 吃东西

    public const int STATE_TURNLEFT = 13;
    public const int STATE_TURNRIGHT = 14;

    public const int STATE_ATTACK_THREE_COMBO = 15;
    public const int STATE_SKILL_LUOHUOQIU = 16;
    public const int STATE_UI_ACTION = 17;

    public const string EnemyStateName = "State";


    public int           m_state { get; set; } // 当前游戏状态

    public int           m_lastState { get; set; } // 上一个游戏状态

    public int           GetGameState()
    {
        return this.m_state;
    }

    public int GetLastState()
    {
        return m_lastState;
    }

    public void SetState(int _state)
    {
        // The old state moves to m_lastState even when it equals the new one, so repeating a state
        // loses the earlier previous state.
        m_lastState = m_state;
        m_state = _state;
    }
}
