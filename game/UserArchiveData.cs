/*
 * Tracks one user's progress on an archive entry. Each step value is matched through MasterID and
 * StepID to master step data in ArchiveData, and CheckClear compares the values with those
 * targets.
 */
using System.Collections.Generic;
using System.Linq;

public class UserArchiveData {

	public int MasterID;
	public bool Cleared;
	public class UserArchiveStepData
	{
		private int _MasterID;
		private UserArchiveData _Parent;
		public int StepID;
		public float Value;

		public UserArchiveStepData() { }

		public int MasterID {
			get {
				return _MasterID;
			}
			set {
				_MasterID = value;
			}
		}

		/// <summary>
		/// Finds the master entry by MasterID, then its step with the same StepID; this returns
		/// null when no step matches.
		/// </summary>
		public ArchiveData.ArchiveStepData Master {
			get {
				var d = ArchiveData.MasterByID (MasterID);
				var step = d.Steps.Where (m=>m.StepID==StepID).FirstOrDefault();
				return step;
			}
		}

		public UserArchiveData Parent {
			get {
				return _Parent;
			}
			set {
				_Parent = value;
			}
		}
	}
	
	public List<UserArchiveStepData> Steps = new List<UserArchiveStepData>();

	public UserArchiveData() {
	}
	
	public ArchiveData Master {
		get {
			return ArchiveData.MasterByID(MasterID);
		}
	}

	/// <summary>
	/// Returns true when every step's Value reaches its master Value, and also for an empty list;
	/// it does not set Cleared.
	/// </summary>
	public bool CheckClear()
	{
		var r = true;
		foreach (var item in Steps) {
			if(item.Value <item.Master.Value)
				r = false;
		}
		return r;
	}
}
