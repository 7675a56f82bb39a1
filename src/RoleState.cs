/// <summary>
/// 角色状态 as BossBase uses them, on the numbers of GameRoleState.
/// </summary>
public enum RoleState
{
    kStateReady = GameRoleState.STATE_ENTRY,
    kStateDeath = GameRoleState.STATE_DEAD,
}
