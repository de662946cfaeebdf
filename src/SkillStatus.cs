/// <summary>
/// 角色技能的开关状态
/// </summary>
public enum SkillStatus
{
    SwitchON,
    SwitchOFF
}
