/*
 * Writes fixed point values through AESEncryp at wake, reads them back by key from PlayerPrefs
 * through getscore, and hands them out as integers. Coin and package values go to every coin and
 * Package component under CoinsG and PackagesG, while the medal thresholds and time cap go to the
 * UIControl on the same object.
 */
using UnityEngine;

public class SystemPoints : MonoBehaviour {

	AESEncryp AE;
	string CoinE;
	string PackageE;
	string BronzePE;
	string SilverPE;
	string GoldPE;

	public Transform CoinsG; 
	public Transform PackagesG; 

	UIControl UC;

	// Use this for initialization
	void Awake () {
		AE=GetComponent<AESEncryp>();
		AE.savescore("Coin",10);
		AE.savescore("Package",20);
		AE.savescore("BronzeP",200);
		AE.savescore("SilverP",500);
		AE.savescore("GoldP",800);
		AE.savescore("MaxTimePoints",400);

		UC=GetComponent<UIControl>();






		// Each of these strings is later passed to int.Parse, which throws if getscore returns
		// text that is not a whole number.
		CoinE=AE.getscore(PlayerPrefs.GetString("Coin"));
		PackageE=AE.getscore(PlayerPrefs.GetString("Package"));
		BronzePE=AE.getscore(PlayerPrefs.GetString("BronzeP"));
		SilverPE=AE.getscore(PlayerPrefs.GetString("SilverP"));
		GoldPE=AE.getscore(PlayerPrefs.GetString("GoldP"));
	
		// These calls must come after CoinE and PackageE are assigned above, or int.Parse receives
		// null and throws.
		fillcoins();
		fillpacks();

		UC.Goldpoints=int.Parse(GoldPE);
		UC.Silverpoints=int.Parse(SilverPE);
		UC.Bronzepoints=int.Parse(BronzePE);
		UC.maxpoinst=int.Parse(AE.getscore(PlayerPrefs.GetString("MaxTimePoints")));
	}

	void fillcoins(){
		coin[] t= CoinsG.GetComponentsInChildren<coin>();

		foreach(coin r in t){
			r.pointsC=int.Parse(CoinE);
		}
	}

	
	void fillpacks(){
		Package[] t= PackagesG.GetComponentsInChildren<Package>();
		
		foreach(Package r in t){
			r.pointsC=int.Parse(PackageE);
		}
	}

}
