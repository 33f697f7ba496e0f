/*
 * Holds one tool's ID and its X, Y, Z and R wear values, and merges a newer reading into them
 * while reporting whether anything changed.
 */
namespace Utilities.ToolData
{
	public class ToolTable
	{
		public bool StateUpdated
		{
			get
			{
				return _stateUpdated;
			}
		}

		public string ToolID { get; set; }
		public ToolWear WearX { get; set; }
		public ToolWear WearY { get; set; }
		public ToolWear WearZ { get; set; }
		public ToolWear WearR { get; set; }

		private bool _stateUpdated = false;

		public ToolTable()
		{
			WearX = new ToolWear();
			WearY = new ToolWear();
			WearZ = new ToolWear();
			WearR = new ToolWear();
		}
		
		public void SetToolTable(ToolTable tt,out bool bChanged)
		{
			bChanged = false;
			bChanged = WearX.UpdateToolWear(tt.WearX);
			// The non-short-circuit | keeps every axis's UpdateToolWear call running even after an
			// earlier axis has already reported a change, so all four axes are always updated.
			bChanged = bChanged | WearY.UpdateToolWear(tt.WearY);
			bChanged = bChanged | WearZ.UpdateToolWear(tt.WearZ);
			bChanged = bChanged | WearR.UpdateToolWear(tt.WearR);
			if (ToolID != tt.ToolID) 
			{
				ToolID = tt.ToolID;
				bChanged = true;
			}
			if (bChanged)
				_stateUpdated = true;
		}

		public void StatusAcknowledged()
		{
			_stateUpdated = false;
		}

		public ToolTable Clone()
		{
			ToolTable ret = new ToolTable();
			ret.ToolID = ToolID;
			ret.WearX = WearX;
			ret.WearY = WearY;
			ret.WearZ = WearZ;
			ret.WearR = WearR;
			return ret;
		}
	}
}
