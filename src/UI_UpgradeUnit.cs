/*
 * One upgrade row. SetPrice both displays the price and stores it, and GetPrice returns the last
 * stored value. SetMax swaps the buy button for the max button, and nothing in this class swaps
 * them back.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_UpgradeUnit : MonoBehaviour
{
	public Text txt_level;
	public Text txt_price;
	public Button btn;
	public Button btn_max;
	int price;

	public void SetLevel(int value)
	{
		txt_level.text = value.ToString();
	}

	public void SetPrice(int value)
	{
		txt_price.text = value.ToString();
		price = value;
	}

	public int GetPrice()
	{
		return price;
	}

	public void SetMax()
	{
		btn.gameObject.SetActive(false);
		btn_max.gameObject.SetActive(true);
	}
}
