using System;
using System.Collections.Generic;

/// <summary>
/// Counters per id as the server keeps them (book, inventory, tutorial): text "id:key:value"
/// joined by ",", e.g. "140:7:3,1:8:1"; an empty text has no slots. A slot added here has key 0.
/// </summary>
public class DataSlotList {
	public class DataSlot {
		public int id;
		public long key;
		public int value;
	}

	public List<DataSlot> list = new List<DataSlot>();

	public static DataSlotList Parse(string text){
		DataSlotList ret = new DataSlotList();
		foreach(string slot in text.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries)){
			string[] vals = slot.Split(':');
			ret.list.Add(new DataSlot { id = Convert.ToInt32(vals[0]), key = Convert.ToInt64(vals[1]), value = Convert.ToInt32(vals[2]) });
		}
		return ret;
	}

	DataSlot Find(int id){
		return list.Find(s => s.id == id);
	}

	/// <summary>
	/// 0 for an id without a slot.
	/// </summary>
	public int Get(int id){
		DataSlot slot = Find(id);
		return slot == null ? 0 : slot.value;
	}

	public void Set(int id, int value){
		DataSlot slot = Find(id);
		if(slot == null){
			slot = new DataSlot { id = id };
			list.Add(slot);
		}
		slot.value = value;
	}

	public void Inc(int id, int delta){
		Set(id, Get(id) + delta);
	}

	/// <summary>
	/// The server's row key of the slot; 0 for an id without a slot.
	/// </summary>
	public long GetTableKey(int id){
		DataSlot slot = Find(id);
		return slot == null ? 0 : slot.key;
	}
}
