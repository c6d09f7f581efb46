/*
 * Shows a web view for fixed notice and event pages and hides it when the page sends a /close
 * message. Start installs the mediator, ShowNotice or ShowEvent load and show a page, and Update
 * polls messages only while the view is visible.
 */
using System;
using UnityEngine;

[Serializable]
public class WebInterface : MonoBehaviour
{
	private void ActivateWebView( string url )
	{
		WebMediator.LoadUrl(url);
		WebMediator.Show();
	}

	private void DeactivateWebView()
	{
		WebMediator.Hide();
		// Loading a blank page after hiding replaces the page that was shown.
		WebMediator.LoadUrl("about:blank");
	}

	private void ProcessMessages()
	{
		// Drains every queued message in one call; messages with any other path are discarded.
		for (; ; )
		{
			WebMediatorMessage webMediatorMessage = WebMediator.PollMessage();
			if (webMediatorMessage == null)
			{
				return;
			}
			if (webMediatorMessage.path == "/close")
			{
				DeactivateWebView();
			}
		}
	}

	public virtual void Start()
	{
		WebMediator.Install();
	}

	public virtual void ShowNotice()
	{
		ActivateWebView("http://mg2.gameserver.example:20000/Resources/website/notice/index.html");
	}

	public virtual void ShowEvent()
	{
		ActivateWebView("http://mg2.gameserver.example:20000/Resources/website/event/index.html");
	}

	public virtual void Update()
	{
		if (WebMediator.IsVisible())
		{
			ProcessMessages();
		}
	}
}
