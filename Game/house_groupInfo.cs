/*
 * Fills the detail panel for Memory.Instance.GroupDetail by passing that group to the name panel
 * and to both illustration slots.
 */
using UnityEngine;

public class house_groupInfo : MonoBehaviour
{
	public GameObject	mandrake_Name;
	public GameObject	illust_icon1;
	public GameObject	illust_icon2;
	
	public void	ShowGroupDetail()
	{
		mandrake_Name.GetComponent<house_mandrakename>().ShowMandrakeName(Memory.Instance.GroupDetail.ToString());
		illust_icon1.GetComponent<groupillustbuy>().SetIllustIcon();
		illust_icon2.GetComponent<groupillustbuy2>().SetIllustIcon();
	}
}
