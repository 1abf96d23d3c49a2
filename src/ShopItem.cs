/*
 * One tile in the shop list, set up by ShopManager through Init and reporting clicks back to it.
 * Init shows the one image that matches the item type and tints it, then shows either the lock
 * panel with the price or the selection state. OnClick routes egg types to SelectEgg and car types
 * to SelectCar, passing this tile so the manager can read its id.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour 
{
	public enum TYPE{Egg, Car, EggB, CarWithDecal};
	public TYPE type;
	public int id;
	
	public GameObject imageSelectedGO;
	
	public Image imageEgg;
	public GameObject imageEggGO;
	
	public Image imageEggB;
	public GameObject imageEggBGO;
	
	public Image imageCar;
	public GameObject imageCarGO;
	
	public Image imageCarDecal;
	public GameObject imageCarDecalGO;
	
	public Text price;
	public GameObject panelLocked;
	
	
	
	/// <summary>
	/// __color2 is used only for CarWithDecal, where it tints the decal drawn over the car body.
	/// </summary>
	public void Init (TYPE __type, int __id, Color __color, Color __color2, bool __isLocked, int __price, bool __isSelected) 
	{
		type = __type;
		id = __id;
		
		if(type==TYPE.Egg)
		{
			imageEggGO.SetActive(true);
			imageEggBGO.SetActive(false);
			imageCarGO.SetActive(false);
			imageCarDecalGO.SetActive(false);
			imageEgg.color = __color;
		}
		else if(type==TYPE.EggB)
		{
			imageEggGO.SetActive(false);
			imageEggBGO.SetActive(true);
			imageCarGO.SetActive(false);
			imageCarDecalGO.SetActive(false);
			imageEggB.color = __color;
		}
		else if(type==TYPE.Car)
		{
			imageEggGO.SetActive(false);
			imageEggBGO.SetActive(false);
			imageCarGO.SetActive(true);
			imageCarDecalGO.SetActive(false);
			imageCar.color = __color;
		}
		else if(type==TYPE.CarWithDecal)
		{
			imageEggGO.SetActive(false);
			imageEggBGO.SetActive(false);
			imageCarGO.SetActive(true);
			imageCarDecalGO.SetActive(true);
			imageCar.color = __color;
			imageCarDecal.color = __color2;
		}
		
		// A locked item never shows as selected, whatever __isSelected says.
		if(__isLocked)
		{
			imageSelectedGO.SetActive(false);
			
			panelLocked.SetActive(true);
			price.text = __price.ToString();
		}
		else
		{
			UnlockNow(__isSelected);
		}
	}
	
	
	/// <summary>
	/// Also called by ShopManager right after a purchase, with false, so the lock panel goes before
	/// the manager selects the tile.
	/// </summary>
	public void UnlockNow(bool __isSelected)
	{
		panelLocked.SetActive(false);
		
		if(__isSelected)
		{
			imageSelectedGO.SetActive(true);
		}
		else
		{
			imageSelectedGO.SetActive(false);
		}
	}
	
	
	
	public void Select()
	{
		imageSelectedGO.SetActive(true);
	}
	
	
	public void Unselect()
	{
		imageSelectedGO.SetActive(false);
	}
	
	
	
	public void OnClick()
	{
		SoundManager.Instance.PlayButton();
		
		if(type==TYPE.Egg || type==TYPE.EggB)
		{
			ShopManager.Instance.SelectEgg(this);
		}
		else if(type==TYPE.Car || type==TYPE.CarWithDecal)
		{
			ShopManager.Instance.SelectCar(this);
		}
	}
	
	
	
}
