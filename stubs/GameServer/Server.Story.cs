// Stand-in for the game server's book and story calls (eventBtn).
using System;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// eventBtn.ShowStoryData: opens a story chapter. story is the group's new flag string,
		/// current_story the old one (516 when it is not the server's); use_money/use_star/use_heart
		/// are paid (511 when they cannot be) and reward_* added.
		/// </summary>
		Reply ajax_BuyStory_v2(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			BuyStoryResult_v2 r = new BuyStoryResult_v2 {
				story_group_idx = f.Short("story_group_idx"), story = f["story"],
				use_money = f.Int("use_money"), use_star = f.Int("use_star"), use_heart = f.Int("use_heart"),
			};
			int group = r.story_group_idx;
			if (group < 1 || group > 3 || f["current_story"] != a.Story[group]) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_STORY;
			else if (a.Money < r.use_money || a.Star < r.use_star || a.Heart < r.use_heart) r.result = (int)GlobalConsts.ErrorNumber.NEED_SYNC_CURRENCY;
			else
			{
				a.Money += f.Int("reward_money") - r.use_money;
				a.Star += f.Int("reward_star") - r.use_star;
				a.Heart += f.Int("reward_heart") - r.use_heart;
				a.Story[group] = r.story;
			}
			return Structured(r);
		}

		Reply ajax_GetStoryValue(Form f)
		{
			Account a = Find(f["uuid"]);
			if (a == null) return NoAccount();
			short group = f.Short("story_group_idx");
			return Structured(new GetStoryResult { story_group_idx = group, story = group >= 1 && group <= 3 ? a.Story[group] : "" });
		}
	}
}
