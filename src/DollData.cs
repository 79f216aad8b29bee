/*
 * Per-doll settings DollsManager uses: matched name, loaded item assets, and body and head
 * positions.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DollData
{
	public string Name;

	[HideInInspector]
	public List<ItemAsset> ItemAssetsList;

	public Vector3 BodyPosition;

	public Vector3 HeadPosition;
	
	public bool HideSharingOptionsIfNotBought = true;
}
