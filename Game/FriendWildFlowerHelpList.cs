/*
 * Holds friend entries with uuid, nick, avata and two help flags.
 */
using System.Collections.Generic;

public struct FriendWildFlowerHelpList
{
	public class Friend
	{		
		public string friend_uuid;	
		public string nick;			
		public int avata;	
		public bool give_help;	
		public bool recv_help;		
	};
	public List<Friend> friends;
};
