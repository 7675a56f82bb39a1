/// <summary>
/// 双魂Boss的状态, on the numbers of GameRoleState (BossBase sets RoleState.kStateReady and kStateDeath, and FUHUO to revive).
/// </summary>
public static class IBoss
{
    public const int ATTACK_1 = GameRoleState.STATE_ATTACK;              // "Attack"
    public const int HIT = GameRoleState.STATE_HIT;
    public const int BORN = GameRoleState.STATE_ENTRY;                   // 出场 "ChuChang"
    public const int FUHUO = GameRoleState.STATE_FuHuo;                  // 复活
    public const int DEAD = GameRoleState.STATE_DEAD;
    public const int SKILL_2 = GameRoleState.STATE_SKILL;                // "Skill"
    public const int MOVE_LEFT = GameRoleState.STATE_TURNLEFT;
    public const int MOVE_RIGHT = GameRoleState.STATE_TURNRIGHT;
    public const int ATTACK_3 = GameRoleState.STATE_ATTACK_THREE_COMBO;  // "SanLianji"
    public const int SKILL_1 = GameRoleState.STATE_SKILL_LUOHUOQIU;      // "LuoHuoQiu"
    public const int SUM_END = GameRoleState.STATE_HELP;                 // 间奏, calls the other soul
    public const int ATTACK_READY = GameRoleState.STATE_IDLE;            // 待命
    public const int Entrance = GameRoleState.STATE_NULL;                // 死亡循环, the FSM does nothing
}
