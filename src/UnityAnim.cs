/// <summary>
/// Hero animator "State" values, on the numbers of GameRoleState where it has them.
/// </summary>
public enum UnityAnim
{
    RUN = GameRoleState.STATE_RUN,
    ATTACK = GameRoleState.STATE_RUNATTACK,
    DEATH_Ex1 = GameRoleState.STATE_DEAD,
    JUMP = GameRoleState.STATE_JUMP,
    SKILL_11 = GameRoleState.STATE_SKILL,
    COLLECT = GameRoleState.STATE_EAT,
    TURN_SIDE_LEFT = GameRoleState.STATE_TURNLEFT,
    TURN_SIDE_RIGHT = GameRoleState.STATE_TURNRIGHT,
    ANYSTATE = GameRoleState.STATE_UI_ACTION,   // UI出场
    V_VICTORY_2 = 18,                           // 退场
    IDLE = GameRoleState.STATE_IDLE,
}
