/*
 * Starts a store purchase when clicked, choosing the product from the name of the button's parent
 * object. InApp_Item_1 to InApp_Item_5 map to the 100, 250, 500, 1000 and 2000 coin packs, and
 * ShopItem_7 maps to ad removal. No coins are granted here; the result arrives through the
 * library's completion event, which UnibillInAppPurchases handles.
 */
using UnityEngine;

public class UnibillBuyButton : MonoBehaviour {    
    
    UnibillInAppPurchases inAppPurchases;
    
    GameController gameController;
    
    PurchasableItem[] items;
	
    void Awake(){
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }
    
	void OnClick(){
	    int currentCoins = PlayerPrefs.GetInt("TotalCoins");
        print("Start the transaction.");    
        
        // Any other parent name matches no branch, so the click does nothing.
        if(transform.parent.name == "InApp_Item_1"){            
            Unibiller.initiatePurchase("com.telnenor.gts.100coins", string.Empty);            
            
        }else if(transform.parent.name == "InApp_Item_2"){
            Unibiller.initiatePurchase("com.telnenor.gts.250coins", string.Empty);           
        
        }else if(transform.parent.name == "InApp_Item_3"){
            Unibiller.initiatePurchase("com.telnenor.gts.500coins", string.Empty);            
            
        }else if(transform.parent.name == "InApp_Item_4"){
            Unibiller.initiatePurchase("com.telnenor.gts.1000coins", string.Empty);            

        }else if(transform.parent.name == "InApp_Item_5"){
            Unibiller.initiatePurchase("com.telnenor.gts.2000coins", string.Empty);            
        
        }else if(transform.parent.name == "ShopItem_7"){
            Unibiller.initiatePurchase("com.telnenor.gts.removeads", string.Empty);
        }
	}
}
