/*
 * Scans the achievement table rows whose "show" column is "1". For each row whose
 * msystem.AchieveState is 0, CheckCondition compares a msystem count against the row's condition
 * columns. If any row passes, Memory.Instance.ShowAchieve is set to true; this code never clears
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class title_achieve : MonoBehaviour {

	private static Dictionary<string, int> sData;

	void CheckAchieve () {
		Dictionary < int , Dictionary < string , string >> getDB = OwlDataAssetManager.Instance.FindData("achieve","show","1");
		for(int i=0 ; i < getDB.Count ; i++ ){
			if(msystem.AchieveState(getDB[i]["id"]) == 0 &&  CheckCondition(getDB,i)){
				Memory.Instance.ShowAchieve = true;
			}
		}
	}
	private bool CheckCondition(Dictionary < int , Dictionary < string , string >> getDB,int i){
		// For example, a "mandrake" row with condi_c3 "10" passes once the total mandrake count
		// reaches 10. A "pot_mand" row needs a count of exactly 9. The "counter" and "play_time"
		// rows share one check, and any other type returns false.
		switch(getDB[i]["condi_type"]){
		case "mandrake":
			if(msystem.GetAllMandrakeTotalCount() >= getDB[i]["condi_c3"].ToInt()){
				return true;
			}
			break;
		case "smandrake":
			if(msystem.GetSecretDefaultCount(getDB[i]["condi_c1"].ToInt()) >= 4){
				return true;
			}
			break;
		case "pot_mand":
			if(msystem.PotTypeMandrakeCount(getDB[i]["condi_c1"].ToInt() , getDB[i]["condi_c2"].ToInt() ) == 9){
				return true;
			}
			break;
		case "counter":
			if(msystem.GetAchieveCount(getDB[i]["id"]) >= getDB[i]["condi_c3"].ToInt()){
				return true;
			}
			break;
		case "play_time":
			if(msystem.GetAchieveCount(getDB[i]["id"]) >= getDB[i]["condi_c3"].ToInt()){
				return true;
			}
			break;
		}
		return false;
	}
}
