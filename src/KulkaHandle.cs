/*
 * Handles the ball. A hit on an object tagged "wall" plays a sound and spawns a particle burst at
 * the first contact point that is destroyed after one second. SetShapeAndColor applies the saved
 * shop shape and color to the sprite and to the hit prefab.
 */
using UnityEngine;

public class KulkaHandle : MonoBehaviour {

	public GameObject wallHit_prefab;
    public Material smokeMaterial;
    public Material bubbleHitMaterial;

	void Start () {
	
	}
	
	
	void Update () {
	
	}

	void OnCollisionEnter2D( Collision2D coll )
	{
		if( coll.collider.tag == "wall" )
        {
            SoundHandler._instance.PlayOneShot(SoundHandler._instance.wall);
			GameObject wallHit = (GameObject)Instantiate(wallHit_prefab,coll.contacts[0].point,new Quaternion());
			Destroy(wallHit,1);
		}
    }


    public void SetShapeAndColor()
    {
        if (ShopHandler.avShapes != null)
        {
            GetComponent<SpriteRenderer>().sprite = ShopHandler.avShapes[PlayerPrefs.GetString("current_shape")];
            GetComponent<SpriteRenderer>().color = ShopHandler.avColors[PlayerPrefs.GetString("current_color")];
            // Sets the particle color on the prefab, so bursts instantiated later use it.
            GetComponent<KulkaHandle>().wallHit_prefab.GetComponent<ParticleSystem>().startColor = ShopHandler.avColors[PlayerPrefs.GetString("current_color")];

            // A "black" ball gets the smoke material for its hit particles; every other color gets
            // the bubble material.
            if (PlayerPrefs.GetString("current_color") != "black")
            {
                wallHit_prefab.GetComponent<ParticleSystem>().GetComponent<ParticleSystemRenderer>().material = bubbleHitMaterial;
            }
            else {
                wallHit_prefab.GetComponent<ParticleSystem>().GetComponent<ParticleSystemRenderer>().material = smokeMaterial;
            }
        }
    }
}
