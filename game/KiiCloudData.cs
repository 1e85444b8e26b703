/*
 * Sends analytics events and keeps one binary record per user in cloud buckets through the Kii
 * SDK. SaveGlobalObject queues a record and starts a login, or a registration when no character
 * has been created yet. Each successful login or registration callback takes the oldest queued
 * record and writes it. A write queries the bucket for the user's existing record and deletes the
 * first match, then saves a new object with UserID, Data and any extra fields. Reads pick another
 * user's "VersesData" record as an opponent, or count higher EloRating records to get a rank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using KiiCorp.Cloud.Analytics;
using KiiCorp.Cloud.Storage;
using System;
using System.Linq;
using MsgPack.Serialization;
using SaveIt;



public class KiiCloudData : MonoBehaviour
{
	public KiiCloudData ()
	{
		
	}
	
	private static KiiCloudData _instance;

	/// <summary>
	/// Creates one shared instance on the first read, and later reads return that same object.
	/// </summary>
	public static KiiCloudData instance
	{
		get{
			// A component made with new compares equal to null, so the reference itself is tested.
			if((object)_instance==null)
			{
				_instance = new KiiCloudData();
			}
			return _instance;
		}
	}

	public void SendEvent(string Key,Hashtable hs)
	{
		KiiEvent kiievent = KiiAnalytics.NewEvent (Key);

		// Each hashtable entry becomes an event field; the foreach casts every key to string, so a
		// non-string key throws here.
		foreach (string k in hs.Keys) {
			kiievent[k] = hs[k]; 
		}
		// Upload runs asynchronously; the callback only logs the outcome and does not retry.
		KiiAnalytics.Upload(
			delegate(Exception e) {
			if (e != null) {
				// error occurred
				string msg = "Failed to upload events " + e.ToString();
				Debug.Log(msg);
			} else {
				// succeeded.
				Debug.Log("event upload succeeded");
			}
		}, kiievent);
	}

	private KiiUser kiiuserobj;


	public class SendData
	{
		public string Key;
		public byte[] bytes;
		public Hashtable hs;

		public SendData(string k,byte[] b,Hashtable h)
		{
			Key = k;
			bytes = b;
			hs = h;
		}
	}

	/// <summary>
	/// Pending saves, oldest first; each successful login or registration removes and sends one
	/// entry.
	/// </summary>
	List<SendData> SendHistory = new List<SendData>();

	/// <summary>
	/// Set only in a successful login or registration callback; _save returns early while it is
	/// false.
	/// </summary>
	bool Logined;
	
	public void LoginUser()
	{
		// Empty credentials are replaced with fresh GUID strings and stored back, so later calls
		// reuse the same ID and password.
		if(GameData.instance.user.KiiUserID==string.Empty)
		{
			GameData.instance.user.KiiUserID = System.Guid.NewGuid().ToString();
		}
		if(GameData.instance.user.KiiUserPass==string.Empty)
		{
			GameData.instance.user.KiiUserPass = System.Guid.NewGuid().ToString();
		}
		
		string _Name = GameData.instance.user.KiiUserID;
		string _Pass = GameData.instance.user.KiiUserPass;
		
		// CreateChara false means no account is registered yet, so this registers instead of
		// logging in; a successful registration sets it to true.
		if(!GameData.instance.user.CreateChara)
		{
			Debug.Log("RegisterUser Start");
			RegisterUser();
		}
		
		else
			KiiUser.LogIn(_Name, _Pass, (KiiUser user, Exception e) => {
			Debug.Log("Login");
			if (e != null) {
				Debug.Log ("LoginUser Error "+e.Message);
			}else{
				kiiuserobj = user;
				Logined = true;
				SendNextGlobalObject();
			}});
	}
	
	public void RegisterUser()
	{
		KiiUser.Builder builder = KiiUser.BuilderWithName(GameData.instance.user.KiiUserID);
		KiiUser user = builder.Build();
		user["Language"] = Application.systemLanguage;
		user["Platform"] = Application.platform;

		user.Register(GameData.instance.user.KiiUserPass, (KiiUser registeredUser, Exception e) => {
			Debug.Log("Register Feedback");
			if(e !=null)
			{
				Debug.Log("RegisterUser Error "+e.Message);
			} else {
				Debug.Log("regist kiiuserobj");
				kiiuserobj = registeredUser;
				GameData.instance.user.CreateChara = true;
				Logined = true;
				SendNextGlobalObject();
			}
		});
	}
	
	void SendNextGlobalObject()
	{
		if(SendHistory.Count>0)
		{
			SendData sd = SendHistory.First();
			// Rebuilds the list without its first element; for example, queued A, B, C sends A and
			// leaves B, C.
			SendHistory = SendHistory.Skip(1).Take(SendHistory.Count - 1).ToList();
			_save(sd.Key,sd.bytes,sd.hs);
		}
	}
	
	/// <summary>
	/// Each call queues one item and starts one login, and each successful login sends one queued
	/// item.
	/// </summary>
	public void SaveGlobalObject (string Key,byte[] bytes,Hashtable hs = null) {
		
		SendHistory.Add(new SendData(Key,bytes,hs));
		
		LoginUser();
	}
	
	void _save (string Key,byte[] bytes,Hashtable hs = null) {
		Debug.Log ("SaveGlobalObject Start");
		if(!Logined) {
			return;
		}
		Debug.Log ("User Exists");

		KiiQuery query = new KiiQuery (clause: KiiClause.Equals ("UserID",GameData.instance.user.KiiUserID));
		
		// The query and delete run asynchronously and remove only the first matching record; the
		// save below does not wait for them.
		Kii.Bucket(Key).Query(query, callback: delegate(KiiQueryResult<KiiObject> result, Exception e) {
			if (e != null) return;
			foreach(KiiObject resulttmp in result)
			{
				resulttmp.Delete();
				break;
			}
		});

		Debug.Log ("Bucket");

		// Extra hashtable entries are written after UserID and Data, so an entry with either of
		// those names replaces that value.
		KiiObject obj = Kii.Bucket(Key).NewKiiObject();
		obj["UserID"] = GameData.instance.user.KiiUserID;
		obj["Data"] = bytes;
		if(hs!= null)
			foreach(string k in hs.Keys)
			{
				obj[k] = hs[k];
			}
		obj.Save(callback: delegate(KiiObject savedObj, Exception e) {
			if (e != null) {
				Debug.Log(e.Message+"\n"+e.StackTrace );
			}
			Debug.Log("savedObj "+savedObj);
		});
		
		
	}
	
	public void GetNextVersesData () {
		
		// Asks for up to 10 records belonging to other users.
		KiiQuery query = new KiiQuery (clause: KiiClause.NotEquals ("UserID",GameData.instance.user.KiiUserID));
		query.Limit = 10;
		Kii.Bucket("VersesData").Query(query, callback: delegate(KiiQueryResult<KiiObject> result, Exception e) {
			if (e != null) {
				Debug.LogError(e.Message+"\n"+e.StackTrace );
				return;
			}
			List<KiiObject> ls = result.ToList();
			// The comparator returns -1 or 0, since Range with ints never returns its upper bound,
			// and the loop then takes only the first element.
			ls.Sort((left, right)=> UnityEngine.Random.Range(-1,1));
			foreach(KiiObject resulttmp in ls)
				{
					// Data is read as a Base64 string, decoded, and unpacked with MsgPack into
					// ConflictData; an empty result leaves ConflictData unchanged.
					byte[] tmp = System.Convert.FromBase64String((string)resulttmp["Data"]);

					GameData.instance.user.ConflictData = (UserData.VersesData)MsgPackHelper.UnPack(tmp,typeof(UserData.VersesData));

					break;
				}
			
		});
		
		
	}

	public void GetRankingNum (float rate) {
		
		KiiBucket bucket = Kii.Bucket ("VersesData");
		KiiClause clause = KiiClause.GreaterThan ("EloRating", rate);
		KiiQuery query = new KiiQuery (clause);
		// Rank is the count of records with strictly higher EloRating plus one; for example, 4
		// higher records give rank 5. On failure Ranking is left unchanged.
		bucket.Count (query, callback: delegate (KiiBucket b, KiiQuery q, int count, Exception e) {
			string akey = null;
			if (e != null) {
				// Query failed
				Debug.Log(akey);
			} else {
				// Query succeeded
				GameData.instance.user.Ranking = count + 1;
			}
		});
	}
}
