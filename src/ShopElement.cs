/*
 * Registers its child Image's color or sprite under ID in ShopHandler's dictionaries, overwriting
 * any duplicate ID, and sends clicks to ShopHandler.SelectElement.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopElement : MonoBehaviour
{
	public string ID;
	public string type;
	public int price;
	public bool isBought;
	void Start ()
	{
		if (type == "color") {
			ShopHandler.avColors [ID] = transform.GetComponentInChildren<Image> ().color;
		} else if (type == "shape") {
			ShopHandler.avShapes [ID] = transform.GetComponentInChildren<Image> ().sprite;
		}
		transform.GetComponentInChildren<Button> ().onClick.AddListener (() => {
			ShopHandler.SelectElement (this);
		});
	}
}
