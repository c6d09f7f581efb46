/*
 * Holds a version string and a list of shop entries, each combining display fields, get and price
 * values, and separate iOS and Android prices.
 */
using System.Collections.Generic;

public class ShopList{
	public class ShopInfo 
	{			
		public long idx;
		public int id;
		public string icon;
		public string description;
		public int get_type;
		public int get_value;
		public int price_type;
		public int price_value;
		public string iap_id;
		public int dc;
		public int show_new;
		public int price_ios;
		public int price_android;
		public int show;
	};
	
	public string	m_Version;	
	public List<ShopInfo>	shopInfos;
};
