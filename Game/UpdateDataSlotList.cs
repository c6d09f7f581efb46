using System.Collections.Generic;

/// <summary>
/// The slots sent back to the server, as text "id:key:next_value" joined by ",".
/// </summary>
public struct UpdateDataSlotList {
	public class UpdateSlot {
		public int id;
		public long key;
		public int next_value;
	}

	public List<UpdateSlot> list;

	public void Add(UpdateSlot slot){
		list.Add(slot);
	}

	public override string ToString(){
		List<string> slots = new List<string>();
		foreach(UpdateSlot slot in list){
			slots.Add(string.Format("{0}:{1}:{2}", slot.id, slot.key, slot.next_value));
		}
		return string.Join(",", slots.ToArray());
	}
}
