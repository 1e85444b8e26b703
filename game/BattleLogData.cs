/*
 * Declares a type with only a parameterless constructor and no data.
 */
using UnityEngine;

public class BattleLogData {

	public BattleLogData(){}
}
