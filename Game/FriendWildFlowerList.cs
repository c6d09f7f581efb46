/*
 * Holds the same friend fields as the help list, plus each friend's own WildFlower list.
 */
using System.Collections.Generic;


public struct FriendWildFlowerList
{
	public class Friend
	{		
		public string friend_uuid;	
		public string nick;			
		public int avata;	
		public bool give_help;	
		public bool recv_help;
		public List<WildFlower> list;
	};
	public List<Friend> friends;
};
