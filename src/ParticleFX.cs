/*
 * Plays a particle burst and this object's audio over each item that ItemsManager reports as
 * attached.
 */
using UnityEngine;

public class ParticleFX : MonoBehaviour
{
	public ParticleSystem ParticlesFX;
	public ItemsManager ItemsManager;
	
	void OnEnable(){
		ItemsManager.OnItemAttached += OnItemAttached;
	}
	
	void OnDisable(){
		ItemsManager.OnItemAttached -= OnItemAttached;
	}
	
	void OnItemAttached(Item item){
		ParticlesFX.transform.position = new Vector3(item.transform.position.x, item.transform.position.y, ParticlesFX.transform.position.z);
		// The system moves to the item's X and Y but keeps its own Z. Its X and Z scale follow the
		// sprite's half-extents, so bounds extents of (2, 1) give a scale of (2, 1, 1).
		ParticlesFX.transform.localScale = new Vector3(item.Sprite.GetBounds().extents.x, 1f, item.Sprite.GetBounds().extents.y);
		ParticlesFX.Play();
		audio.Play();
	}
}
