using System.Collections.Generic;
using System.Linq;

/// <summary>
/// An achievement row: each step is cleared once the player's value reaches the step's Value.
/// </summary>
public class ArchiveData : MasterData
{
	public class ArchiveStepData
	{
		public int StepID;
		public float Value;
	}

	public List<ArchiveStepData> Steps = new List<ArchiveStepData>();

	public static List<ArchiveData> Masters = new List<ArchiveData>();

	public static ArchiveData MasterByID(int id)
	{
		return Masters.Where(m=>m.ID == id).FirstOrDefault();
	}
}
