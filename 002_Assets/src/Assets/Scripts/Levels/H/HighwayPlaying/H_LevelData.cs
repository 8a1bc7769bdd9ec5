/// <summary>
/// Plain data for one level: its sections plus an array of task indexes and an array of task
/// condition values, stored as passed to the constructor. ToString prints both task arrays and then
/// each section on its own line, so sectionList must be non-null.
/// </summary>
public class H_LevelData
{
	public H_SectionData[] sectionList;

	public int[] levelTaskIndexList;

	public float[] levelTaskConditionList;

	public H_LevelData()
	{
	}

	public H_LevelData(H_SectionData[] _sectionList, int[] _taskList, float[] _taskConditonList)
	{
		this.sectionList = _sectionList;
		this.levelTaskIndexList = _taskList;
		this.levelTaskConditionList = _taskConditonList;
	}

	public override string ToString()
	{
		string text = "H_LevelData\n{\n\ttaskList:" + DebugHelper.arrayToString<int>(this.levelTaskIndexList) + "\n\ttaskConditonList:" + DebugHelper.arrayToString<float>(this.levelTaskConditionList);
		for (int i = 0; i < this.sectionList.Length; i++)
		{
			text = text + "\n\t" + this.sectionList[i];
		}
		text += "\n}";
		return text;
	}
}
