using System.Collections.Generic;

/// <summary>
/// Answer of ajax_GetMailList_v2.aspx: one page of mails. delta_time is in minutes.
/// </summary>
public struct MailList
{
	public class Mail
	{
		public long idx;
		public int item_id;
		public short item_type;
		public int item_count;
		public bool is_item_recv;
		public int delta_time;
		public string mail_title;
		public string message;
	}

	public List<Mail> mails;
}
