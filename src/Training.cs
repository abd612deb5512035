/*
 * Holds a training duration with start and end times parsed from text.
 */
using System;

public class Training
{
	public Training(int nTrainingTime, string sStartTime, string sEndTime)
	{
		TrainingTime = nTrainingTime;
		// The text must match this exact format, or ParseExact throws. Taking .DateTime drops the
		// offset and keeps the clock time exactly as written.
		StartTime = DateTimeOffset.ParseExact(sStartTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
		EndTime = DateTimeOffset.ParseExact(sEndTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
	}

	public int TrainingTime { get; private set; }

	public DateTime StartTime { get; private set; }

	public DateTime EndTime { get; private set; }
}
