using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArrayList
{
	public rowData[] rows = new rowData[9];

	public int Leng_01 ()
	{
		return rows.Length;
	}

	public int Leng_02 (int i)
	{
		return rows[i].row.Length;
	}

	[System.Serializable]
	public struct rowData
	{
		public int[] row;
	}
}
