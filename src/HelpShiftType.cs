/// <summary>
/// 도움말 화면 종류
/// </summary>
public enum HelpShiftType
{
    AttendanceEvent = 1,
}
