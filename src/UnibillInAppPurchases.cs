/*
 * Connects the purchase library's events to the game. When the biller is ready, it restores an ad
 * removal that was already bought. When a purchase completes, it adds the bought coin pack to the
 * stored total or records ad removal, and logs each sale as a business event. Coin totals live in
 * PlayerPrefs under "TotalCoins", and Update rewrites the label from that value every frame.
 */
using UnityEngine;

public class UnibillInAppPurchases : MonoBehaviour {
     
    public UILabel coins;   
    GameController gameController;
    CreditsScreen creditsScreen;
    public GameObject removeAds;
    
    /// <summary>
    /// Static and cleared after the first Awake, so only the first instance to wake registers
    /// handlers and calls Initialise; later instances never subscribe.
    /// </summary>
    static public bool once = true;
    
    void Awake(){
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();        
                        
        if(once){
            // Removing each handler before adding it means it is attached at most once.
            Unibiller.onBillerReady -= onBillerReady;
            Unibiller.onBillerReady += onBillerReady;
            Unibiller.onTransactionsRestored -= onTransactionRestored;
            Unibiller.onTransactionsRestored += onTransactionRestored;
            Unibiller.onPurchaseCancelled -= onCancelled;
            Unibiller.onPurchaseCancelled += onCancelled;
            Unibiller.onPurchaseFailed -= onFailed;
            Unibiller.onPurchaseFailed += onFailed;
            Unibiller.onPurchaseComplete -= onPurchased;
            Unibiller.onPurchaseComplete += onPurchased;
            Unibiller.Initialise(null);
            once = false;
        }
    }
    
    void onBillerReady (UnibillState state) {
    
        // Acts only when the store reports the ad-removal product as owned but the saved flag is
        // still 0; setting the flag keeps this from running again on later starts.
        if (Unibiller.GetPurchaseCount("com.telnenor.gts.removeads") > 0 && PlayerPrefs.GetInt("RemoveAds", 0) == 0 ){
            PlayerPrefs.SetInt("RemoveAds", 1);
            
            // The button may already be gone. Its parent grid is read before the button is
            // destroyed so the remaining items can be laid out again.
            if(removeAds != null){
                UIGrid grid = removeAds.transform.parent.GetComponent<UIGrid>();
                NGUITools.Destroy(removeAds);
                grid.Reposition();
            }
        }
        
        Debug.Log ("onBillerReady :" + state);
    }
    
    void onTransactionRestored(bool success){
        
    }
    
    void onCancelled (PurchasableItem item) {}
    public void onFailed (PurchasableItem item) {}
    
    /// <summary>
    /// With "0,000,000", a total of 4500 shows as 0,004,500.
    /// </summary>
    void UpdateCoins(){
        coins.text = PlayerPrefs.GetInt("TotalCoins").ToString("0,000,000");
    }  
    // Update is called once per frame
    void Update () {
        // Rewriting every frame shows coin changes made elsewhere without any explicit update
        // call.
        coins.text = PlayerPrefs.GetInt("TotalCoins").ToString("0,000,000");
    }
    
	/// <summary>
	/// Each coin pack adds its size to the stored total and then adds gameController.CurrentCoins
	/// on top. For example, with 300 stored, 20 current and the 100 pack, 420 is saved. Ids that
	/// match no branch change nothing.
	/// </summary>
	public void onPurchased(PurchasableItem item) {
	
        if (item.Id == "com.telnenor.gts.100coins")
		{            
            int temp = PlayerPrefs.GetInt("TotalCoins");
			Debug.Log("Purchase OK: " + item.Id);
			temp += 100;
            GA.API.Business.NewEvent("Purchases: 100 coins", "GBP", 59);
			PlayerPrefs.SetInt("TotalCoins", gameController.CurrentCoins + temp);
            UpdateCoins();			
		}	
		else if (item.Id == "com.telnenor.gts.250coins")
		{
            int temp = PlayerPrefs.GetInt("TotalCoins");
			Debug.Log("Purchase OK: " + item.Id);
			temp += 250;
            GA.API.Business.NewEvent("Purchases: 250 coins", "GBP", 119);
			PlayerPrefs.SetInt("TotalCoins", gameController.CurrentCoins + temp);
            UpdateCoins();
		}	
        else if (item.Id == "com.telnenor.gts.500coins")
		{
            int temp = PlayerPrefs.GetInt("TotalCoins");
			Debug.Log("Purchase OK: " + item.Id);
			temp += 500;
            GA.API.Business.NewEvent("Purchases: 500 coins", "GBP", 239);
			PlayerPrefs.SetInt("TotalCoins", gameController.CurrentCoins + temp);
            UpdateCoins();
		}	
        else if (item.Id == "com.telnenor.gts.1000coins")
		{
            int temp = PlayerPrefs.GetInt("TotalCoins");
			Debug.Log("Purchase OK: " + item.Id);
			temp += 1000;
            GA.API.Business.NewEvent("Purchases: 1000 coins", "GBP", 499);
			PlayerPrefs.SetInt("TotalCoins", gameController.CurrentCoins + temp);
            UpdateCoins();
		}	        
        else if (item.Id == "com.telnenor.gts.2000coins")
		{
            int temp = PlayerPrefs.GetInt("TotalCoins");
			Debug.Log("Purchase OK: " + item.Id);
			temp += 2000;
            GA.API.Business.NewEvent("Purchases: 2000 coins", "GBP", 949);
			PlayerPrefs.SetInt("TotalCoins", gameController.CurrentCoins + temp);
            UpdateCoins();
		}
        else if (item.Id == "com.telnenor.gts.removeads")
		{
        	Debug.Log("Purchase OK: " + item.Id);
			PlayerPrefs.SetInt("RemoveAds", 1);
            GA.API.Business.NewEvent("Purchases: Remove Ads", "GBP", 59);
            
            // The grid is read before the button is destroyed so the remaining shop items can be
            // repositioned.
            UIGrid grid = removeAds.transform.parent.GetComponent<UIGrid>();
            UIPanel panel = grid.gameObject.transform.parent.GetComponent<UIPanel>();
            NGUITools.Destroy(removeAds);
            grid.Reposition();
		}
	}
    
}
