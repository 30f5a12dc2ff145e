using System;
using TinyJSON;

/// <summary>
/// bucketFullTime is mirrored in serialisedBucketFullTime (DateTime.ToBinary, -1 for never set),
/// like the DateTimes in SaveData.
/// </summary>
public class DigBotData
{
	public long serialisedBucketFullTime = -1;
	[TinyJSON.Exclude]
	public DateTime bucketFullTime;

	public bool IsFull(DateTime now)
	{
		return now >= bucketFullTime;
	}

	public void BeforeSerialize()
	{
		serialisedBucketFullTime = bucketFullTime.ToBinary();
	}

	[AfterDecode]
	public void OnDeserialized()
	{
		if (serialisedBucketFullTime != -1)
		{
			bucketFullTime = DateTime.FromBinary(serialisedBucketFullTime);
		}
	}
}
