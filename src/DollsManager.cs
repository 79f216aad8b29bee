/*
 * On Awake, finds the doll whose Name matches the saved DollName preference, ignoring case. It
 * loads all ItemAssets from the Resources path of that name and passes the doll to ItemsManager.
 * It then places the body and head sprites, taken from the first asset's sprite collection, at the
 * doll's positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class DollsManager : MonoBehaviour
{
	public List<DollData> DollsDataList;
	public ItemsManager ItemsManager;
	public tk2dSprite BodySprite;
	public tk2dSprite HeadSprite;
	
	private void Awake()
	{
		bool dollFound = false;
		foreach(DollData dollData in DollsDataList) {
			if(string.Equals(dollData.Name.ToLower(), PlayerPrefs.GetString("DollName").ToLower())) {
				dollFound = true;
				ItemAsset[] ItemAssets = Resources.LoadAll<ItemAsset>(dollData.Name);
				dollData.ItemAssetsList = new List<ItemAsset>(ItemAssets);
				ItemsManager.InitWithDollData(dollData);
				
				BodySprite.SetSprite(dollData.ItemAssetsList[0].ItemSpriteCollection.spriteCollection, "body");
				BodySprite.transform.localPosition = dollData.BodyPosition;
				
				HeadSprite.SetSprite(dollData.ItemAssetsList[0].ItemSpriteCollection.spriteCollection, "head");
				HeadSprite.transform.localPosition = dollData.HeadPosition;
				
				break;
			}
		}
		// Warns only when dolls exist but none matched.
		if(!dollFound && DollsDataList.Count != 0) {
			Debug.LogWarning("Doll name not found!");
		}
	}
}
