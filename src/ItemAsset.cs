/*
 * Data asset for one item: its Group, which Item maps to an attach depth, its item and button
 * sprites, an optional purchase ID, the attach position and a positions file name.
 */
using UnityEngine;

[System.Serializable]
public class ItemAsset : ScriptableObject
{
	public enum GroupEnum { Head, Face, Torso0, Torso1, Legs0, Legs1, Feet, Accessory0, Accessory1 }
	public enum OrderGroupEnum { Top, Jacket, Dress, Skirt, Pants, Shoes, Accessory }

	public bool DefaultItem = false;
	
	[HideInInspector]
	public string InternalID = string.Empty;
	
	public GroupEnum Group;
	
	public OrderGroupEnum OrderGroup;
	
	public tk2dSpriteCollection ItemSpriteCollection;
	public int ItemSpriteId;
	
	public tk2dSpriteCollection ButtonSpriteCollection;
	public int ButtonSpriteId;

#region IN APP PURCHASES

	/// <summary>
	/// An empty ID makes IsProductUnlocked return true.
	/// </summary>
	public string IAP_ID = string.Empty;

#endregion

#region SMART POSITIONS

	/// <summary>
	/// Local position an attached Item tweens to; SetItemAsset overwrites its z by Group.
	/// </summary>
	public Vector3 AttachPos = Vector3.zero;

#endregion

#region POSITIONS

	public string PositionsFileName = string.Empty;

#endregion
}
