/*
 * Refresh updates four upgrade rows from the user data, writing each level and price. A button is
 * tinted color2 when the player's stars are below the price and color1 otherwise. Fire rate stops
 * at level 25 and bar length at level 10; at those levels the row switches to its max button and
 * its tint is left unchanged.
 */
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

public class UI_Upgrade : MonoBehaviour
{
	public Color color1;
	public Color color2;

	public UI_UpgradeUnit up_start_ball;
	public UI_UpgradeUnit up_ball_power;
	public UI_UpgradeUnit up_fire_rate;
	public UI_UpgradeUnit up_bar_length;

	void Update()
	{
	}

	public void Refresh()
	{
		up_start_ball.SetLevel(GameData.userData.lvl_start_ball);
		up_ball_power.SetLevel(GameData.userData.lvl_ball_power);
		up_fire_rate.SetLevel(GameData.userData.lvl_fire_rate);
		up_bar_length.SetLevel(GameData.userData.lvl_bar_lenght);

		// The price is 25 plus 25 per level, capped at 300. For example, level 3 costs 100, and
		// level 11 and above cost 300.
		up_start_ball.SetPrice(Mathf.Min(GameData.userData.lvl_start_ball * 25 + 25, 300));
		// The price is 100 plus 25 per level, capped at 250, so level 2 costs 150 and level 6 and
		// above cost 250.
		up_ball_power.SetPrice(Mathf.Min(GameData.userData.lvl_ball_power * 25 + 100, 250));

		//fire_rate
		if (GameData.userData.lvl_fire_rate < 25)
		{
			// The price is 100 per level, so level 4 costs 400.
			up_fire_rate.SetPrice(GameData.userData.lvl_fire_rate * 100);
			// GetPrice returns the value just set above, so the comparison uses the current price.
			if (GameData.userData.star < up_fire_rate.GetPrice())
				up_fire_rate.btn.image.color = color2;
			else
				up_fire_rate.btn.image.color = color1;
		}
		else
		{
			up_fire_rate.SetMax();
		}

		//bar_length
		if (GameData.userData.lvl_bar_lenght < 10)
		{
			// The price is 100 plus 75 per level, so level 2 costs 250.
			up_bar_length.SetPrice(100 + GameData.userData.lvl_bar_lenght * 75);
			if (GameData.userData.star < up_bar_length.GetPrice())
				up_bar_length.btn.image.color = color2;
			else
				up_bar_length.btn.image.color = color1;
		}
		else
		{
			up_bar_length.SetMax();
		}

		//start_ball

		if (GameData.userData.star < up_start_ball.GetPrice())
			up_start_ball.btn.image.color = color2;
		else
			up_start_ball.btn.image.color = color1;

		//ball_power

		if (GameData.userData.star < up_ball_power.GetPrice())
			up_ball_power.btn.image.color = color2;
		else
			up_ball_power.btn.image.color = color1;
	}
}
