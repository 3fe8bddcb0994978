/*
 * Drives the landing screen. On Awake it downloads a JSON news feed, then shows the entries newest
 * first by cloning a template label into a table. It also counts entries newer than the stored
 * read time. Opening the news through ToggleNews records that read time. Escape closes the news
 * panel, or quits the app outside the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
[RequireComponent(typeof(Animator))]
public class LandingMenu : Menu
{
	public const string FEED_URL="https://news.example/toytruckgame/feed.json";
	public UITable newsFeed;
	public UILabel defaultLabel;
	public UILabel newItemsCounter;
	private Animator _animator;
	private UILabel[] feedItems=new UILabel[]{};
	
	public void ToggleNews()
	{
		_animator.ToggleBool("News");
		
		// The read time is saved only while the counter is showing, which means unread items were
		// found.
		if(newItemsCounter.gameObject.activeSelf)
		{
			UserProgress.Instance.newsRead=System.DateTime.UtcNow;
			UserProgress.Instance.Save();
		}
		newItemsCounter.gameObject.SetActive(false);
	}
	
	protected override void Awake()
	{
		base.Awake();
		_animator=GetComponent<Animator>();
		StartCoroutine(DownloadFeed());
	}
	
	protected override void Start()
	{
		base.Start();
		EnableButtons();		
	}
	
	/// <summary>
	/// Overrides the base OnEnable with nothing, so this menu skips screen logging and the panel
	/// refresh coroutine.
	/// </summary>
	protected override void OnEnable()
	{
	}
	
	protected void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(_animator.GetBool("News"))
			{
				_animator.SetBool("News",false);
			}
			else if(!Application.isEditor)
			{
				Application.Quit();
			}
		}
	}
	
	protected void OnDestroy()
	{
		StopAllCoroutines();
	}
	
	private class FeedData : System.IComparable<FeedData>
	{
		public string guid;
		public System.DateTime pubDate;
		public string description;
		public int CompareTo(FeedData fd)
		{
			return pubDate.CompareTo(fd.pubDate);
		}
	}
	
	private IEnumerator DownloadFeed()
	{
		WWW download=new WWW(FEED_URL);
		yield return download;
		if(!string.IsNullOrEmpty(download.error))
		{
			defaultLabel.text="There was an error downloading updates.";
			Debug.LogError(download.error);
			yield break;
		}
		string body=download.text;
		ArrayList list=MiniJsonExtensions.arrayListFromJson(body);
		// Removes the labels from an earlier download; on the first run the array is empty.
		for(int i=feedItems.Length-1;i>=0;i--)
		{
			Destroy(feedItems[i]);
		}
		var newFeedItems=new List<UILabel>();
		if(MiniJSON.lastDecodeSuccessful())
		{
			List<FeedData> feedDatas=new List<FeedData>();
			foreach(Hashtable item in list)
			{
				feedDatas.Add(new FeedData{guid=item["guid"].ToString(),pubDate=System.DateTime.Parse(item["pubDate"].ToString(),null,System.Globalization.DateTimeStyles.AdjustToUniversal),description=item["description"].ToString()});
			}
			// Sort orders entries by pubDate ascending through CompareTo, and Reverse makes them
			// newest first.
			feedDatas.Sort();
			feedDatas.Reverse();
			defaultLabel.gameObject.SetActive(false);
			foreach(var item in feedDatas)
			{
				UILabel newFeedItem=NGUITools.AddChild(newsFeed.gameObject,defaultLabel.gameObject).GetComponent<UILabel>();
				newFeedItem.text=item.description;
				newFeedItem.gameObject.SetActive(true);
				newFeedItems.Add(newFeedItem);
			}
			// For example, three items dated after the stored read time show a counter of 3; zero
			// leaves the counter hidden.
			var newCount=feedDatas.Where(fd=>fd.pubDate>UserProgress.Instance.newsRead).Count();
			if(newCount>0)
			{
				newItemsCounter.text=newCount.ToString();
				newItemsCounter.gameObject.SetActive(true);

			}
		}else{
			defaultLabel.text="There was an error reading updates.";
			defaultLabel.gameObject.SetActive(true);
		}
		newsFeed.Reposition();
		feedItems=newFeedItems.ToArray();
	}
}
