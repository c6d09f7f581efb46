using UnityEngine;

/// <summary>
/// Turns a slider fraction into a watering count and the total time it takes.
/// </summary>
public class watering_use_text : MonoBehaviour
{
    public int MaxHave;
    public int UseCount;
    public GameObject countObj;
    
    public void ShowCount(float Cvalue)
    {
        // Example: MaxHave 10 and Cvalue 0.35 round to 4 uses. With a WateringTime of 30, that is
        // 120 minutes, shown as 2 h 0 m.
        UseCount = Mathf.RoundToInt(MaxHave * Cvalue);
        int restTime = UseCount * (int)Memory.Instance.WateringTime;
        
        System.TimeSpan mtt = new System.TimeSpan(0, restTime, 0);
        // TotalHours keeps whole days, so a total of 24 hours or more shows all its hours.
        string useTimeText = msystem.TextLoad(128).Replace("/h", ((int)mtt.TotalHours).ToString());
        useTimeText = useTimeText.Replace("/m", mtt.Minutes.ToString());
        
        GetComponent<UISysFontLabel>().Text = useTimeText;
        countObj.GetComponent<UILabel>().text = UseCount.ToString();
    }
}
