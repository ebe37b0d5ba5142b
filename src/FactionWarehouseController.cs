/*
 * A UIScreen for the faction warehouse that adds only a prefab name constant.
 */
using UnityEngine;

public class FactionWarehouseController : UIScreen 
{
	[UnityEngine.Header("Faction Warehouse")]

	public const string prefabName = "";

}
