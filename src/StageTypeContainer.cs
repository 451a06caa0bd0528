/*
 * Unity component that builds one StageType per stage number from 1 to 240 out of table_stage.csv
 * in Awake. The row keyed "StageNo" serves as column headers, and the stages are also exposed by
 * number through AllStage.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class StageTypeContainer : MonoBehaviour {
	
	private const int MAX = 240;
	
	public TextAsset json;
	
	private StageType[] all;
	
	private Dictionary<int, StageType> stageBox = new Dictionary<int, StageType>();


	private void Awake()
	{
		// ToArray drives the iterator to the end, which is also what fills stageBox; before Awake,
		// AllStage is empty.
		all = CreateStageType().ToArray();
	}
	
	IEnumerable<StageType> CreateStageType() {
		
		string[] infoBase = FormulaServices.LookUpToStringArray("table_stage.csv", "StageNo");
		
		for(int i = 1; i <= MAX; i++) {
			
			string[] infoSource = FormulaServices.LookUpToStringArray("table_stage.csv", i);
			StageType stageType = new StageType(infoSource, infoBase);
			
			// A stage number already present keeps its first StageType.
			if(!stageBox.ContainsKey(i)) {
				stageBox[i] = stageType;	
			}
			yield return stageType;
		}
	}

	public Dictionary<int, StageType> AllStage { get { return this.stageBox; }}
}
