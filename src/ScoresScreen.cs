/*
 * Routes button names for the scores screen: "Menu" starts the leaving transition and "Reset"
 * clears and rebuilds the child score board. The last real button name is remembered, so closing
 * after "Menu" reactivates the title screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoresScreen : GUIScreen {
    
    string nextCommand;
    
    public GameObject titleScreen;
    
    protected override void ButtonHit(string ButtonName){
        switch(ButtonName){
            case "Menu":
                this.ChangeState(GUIScreen.MenuState.Leaving);
            break;
            case "Reset":
                ResetData();
            break;
        }
        
        // "None" is skipped so a non-button event cannot overwrite the command that OnClose
        // checks.
        if(ButtonName != "None"){
            nextCommand = ButtonName;
        }
        
       base.ButtonHit(ButtonName);
    }
    
    private void ResetData(){ 
        GetComponentInChildren<ScoreScreen>().Reset();
    }    
    
    protected override void OnClose(){
        
        if(nextCommand == "Menu"){
            titleScreen.SetActive(true);
        }
        base.OnClose();
    }
}
