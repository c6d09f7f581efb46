using System;
using UnityEngine;
using Xunit;

/// <summary>The book, the stories and the mandrake house (issue 11), driven as the player taps them.</summary>
public class BookStoryTests : GameTest
{
	/// <summary>A new account that owns these mandrakes (normal book) and has read these stories ("type:id"), then the continue chain to the garden.</summary>
	void InGarden(int[] owned, params string[] read)
	{
		string uuid = NewAccount("Reader");
		GameServer.Account a = Server.Accounts[uuid];
		foreach (int m in owned) a.BookNormal.Set(m, 1);
		foreach (string r in read)
		{
			string[] p = r.Split(':');
			string[] flags = a.Story[int.Parse(p[0])].Split('_');
			flags[int.Parse(p[1])] = "1";
			a.Story[int.Parse(p[0])] = string.Join("_", flags);
		}
		Player.Start(Url, DataDir);
		LaunchToTitle();
		Tap("title", "UserGameStart");
		Assert.True(RunUntil(() => Engine.LoadedLevel == "main"));
		Engine.Frames(20);
	}

	static string Sprite(string name) { return Find(name).GetComponent<tk2dBaseSprite>().CurrentSpriteName; }

	[Fact]
	public void MandrakeBook_ShowsOwnedAndEmptyIconsByCategory()
	{
		InGarden(new[] { 1 });
		Tap("main_btn", "touchOption");
		Tap("optionWindow(Clone)", "ShowMandrakeList");
		Assert.Equal("(1/92)", Label("book_mandrake_Panel(Clone)/title"));
		Assert.Equal("mandrake0_0_0", Sprite("book_mandrake_Panel(Clone)/listPanel/icon0"));
		Assert.Equal("Book_icon_empty_r", Sprite("book_mandrake_Panel(Clone)/listPanel/icon1"));
		Tap("book_mandrake_Panel(Clone)", "ViewCate1");
		Assert.Equal("Book_icon_empty", Sprite("book_mandrake_Panel(Clone)/listPanel/icon0"));
	}
}
