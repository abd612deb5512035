/*
 * Remaining time arrives together with a turn number and a DateTime.
 */
using System;

public interface IDungeonTime
{
    void UpdateRemainDungeonTime(float remainTime, int turn, DateTime date);
}
