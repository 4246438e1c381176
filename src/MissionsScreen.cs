/*
 * Remembers the last real button pressed and, once the screen finishes closing, shows the title
 * screen again if that button was Menu.
 */
using UnityEngine;
using System.Collections.Generic;
using Mix.Utils;

public class MissionsScreen : GUIScreen
{
	public GameObject titleScreen;
	public Texture progressBar;
	public Texture progressMask;

	protected string nextCommand;
	
	protected override void ButtonHit(string ButtonName)
	{
		switch (ButtonName) {
		case "Menu":
			ChangeState(MenuState.Leaving);
			break;
		}
		
		// "None" is skipped so it cannot overwrite the remembered command before OnClose reads it.
		if (ButtonName != "None")
		{
			nextCommand = ButtonName;
		}
		
		base.ButtonHit(ButtonName);
	}
	
	protected override void OnClose()
	{
		if (nextCommand == "Menu") {
			titleScreen.SetActive(true);
		} 
		
		base.OnClose();
	}
}
