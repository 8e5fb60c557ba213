/*
 * Sends game requests for mail, purchases, coupons, backup, restore and server time to the
 * SelreDexRest singleton, and applies the answers to game state and popups. Each request method
 * serializes a request object to JSON and posts it with a Req_Type value as its id. AwaitAck keeps
 * Ack_Result on the response event while any such request is pending, and Ack_Result dispatches on
 * that id. The server-time request instead uses id 1234 and its own handler, onResult, which
 * Ack_Result skips because that id is not a Req_Type value. Awake publishes the component through
 * the static instance.
 */
using UnityEngine;
using Stores;

public class NetWorkManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the last instance to wake replaces any earlier one.
	/// </summary>
	public static NetWorkManager instance;
	private const string FUN_getMailList="getMailList";
	private const string FUN_deleteMail="deleteMail";
	private const string FUN_sendMail="sendMail";
	private const string FUN_confirmCoupon="confirmCoupon";
	private const string FUN_userDataBackup="userDataBackup";
	private const string FUN_userDataRestore="userDataRestore";
	private const string FUN_verifyiOSPurchase="verifyiOSPurchase";

	public string developer_PayLoad;
	/// <summary>
	/// Id of the pending time request, or -1 when none is awaited; onResult ignores answers whose
	/// id differs.
	/// </summary>
	private int _requestId = -1;
	/// <summary>
	/// Id sent with the latest restore request; it is adopted through SetUUID only when that
	/// restore succeeds.
	/// </summary>
	private string _uuid;
	private int _pendingAcks;	// requests waiting for Ack_Result
	/// <summary>
	/// Values are posted as request ids, so their order fixes the numbers (getGooglePlayLoad is 0,
	/// verifyiOSPurchase is 8); reordering changes what Ack_Result matches.
	/// </summary>
	public enum Req_Type
	{
		getGooglePlayLoad,
		verifyGooglePayLoad,
		getMailList,
		sendMailList,
		delMail,
		confirmCoupon,
		userDataBackup,
		userDataRestore,
		verifyiOSPurchase
	}

	void Awake()
	{
		instance = this;				
	}

	public void requestGetMailList()
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		// AwaitAck runs before post, so Ack_Result is attached before any answer can arrive.
		AwaitAck(mRest);

		MailList mlist = new MailList ();
		mlist.userId = Native_Brige.GetUUID ();
		// Asks only for the first page of up to ten mails.
		mlist.listCount = 10;
		mlist.page = 1;
		string jsonData = JsonFx.Json.JsonWriter.Serialize( mlist );

		mRest.post((int)Req_Type.getMailList, FUN_getMailList, jsonData);
	}


	public void requestDeleteMail(string delmailid)                     // 이전 메일 삭제 
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		AwaitAck(mRest);


		// Called both directly and from Ack_Result for each received mail; in the latter case the
		// nested AwaitAck counts the delete as pending again.
		Del_Mail dmail = new Del_Mail ();
		dmail.mailId = delmailid;
		string jsonData = JsonFx.Json.JsonWriter.Serialize (dmail);
		mRest.post((int)Req_Type.delMail, FUN_deleteMail, jsonData);
	}

	public void requestSendMail()
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		AwaitAck(mRest);

		Send_MailList sMList = new Send_MailList ();
		// Sender, receiver and message are fixed values, so every call posts the same mail.
		sMList.senderName = "user2";
		sMList.reciverId = "user1";
		sMList.message = "send mail test!!!!";
		Item_info info = new Item_info ();
		info.type = 3;
		info.grade = 0;
		info.value = 100000;

		// The item is serialized on its own, so the outgoing JSON carries it as an escaped string
		// field rather than a nested object.
		sMList.item = JsonFx.Json.JsonWriter.Serialize (info);
		string  jsonData = JsonFx.Json.JsonWriter.Serialize (sMList);
		mRest.post((int)Req_Type.sendMailList, FUN_sendMail, jsonData);
	}
		
	public void requestGetCurrentTime()
	{
		// onResult detaches itself only after an answer with the matching id arrives.
		SelreDexRest.Instance.OnDaeriResponse += onResult;

		// 1234 lies outside the Req_Type range of 0 to 8, which is how Ack_Result tells this
		// answer apart.
		_requestId = 1234;
		SelreDexRest.Instance.post(_requestId, "getCurrentTime", "{}");
	}

	// Receive results.
	public void onResult(int id, string resJson)
	{
		// Answers for other ids, including Req_Type ones handled by Ack_Result, are left alone and
		// keep this handler subscribed.
		if(id!=_requestId) return;

		// Reset first, so a repeated answer with the same id is ignored.
		_requestId = -1;

		CurrenTime result = JsonFx.Json.JsonReader.Deserialize<CurrenTime>(resJson);

		// The millisecond count becomes a TimeSpan whose ticks build the DateTime; only day and
		// hour drive the checks below.
		System.TimeSpan t = System.TimeSpan.FromMilliseconds(result.currentTime);
		System.DateTime answer = new System.DateTime(t.Ticks);

		int month = answer.Month;
		int day = answer.Day;
		int hour = answer.Hour;
		int minute = answer.Minute;

		// Both flags are cleared on every matching answer, so the reward flag ends up true only if
		// this answer claims a new slot.
		GameManager.Instance.dailyrewardchk = false;

		GameManager.Instance.m_adsRewardchk = false;

		// When the stored day matches, each of three hour windows grants the reward once, recorded
		// in HotTimeHour1 to 3 both in memory and in SecurityPlayerPrefs. For example, hour 11
		// falls in the 10 to 13 window and sets HotTimeHour2 if it was still false.
		if(GameManager.Instance.m_GameData.HotTimeDay == day)
		{
			if(2 <= hour && hour < 5)
			{
				if(GameManager.Instance.m_GameData.HotTimeHour1 == false)
				{
					GameManager.Instance.dailyrewardchk = true;
					GameManager.Instance.m_GameData.HotTimeHour1 = true;
					SecurityPlayerPrefs.SetInt("HotTimeHour1", 1);
				}
			}
			else if(10 <= hour && hour < 13)
			{
				if(GameManager.Instance.m_GameData.HotTimeHour2 == false)
				{
					GameManager.Instance.dailyrewardchk = true;
					GameManager.Instance.m_GameData.HotTimeHour2 = true;
					SecurityPlayerPrefs.SetInt("HotTimeHour2", 1);
				}
			}
			else if(19 <= hour && hour < 22)
			{
				if(GameManager.Instance.m_GameData.HotTimeHour3 == false)
				{
					GameManager.Instance.dailyrewardchk = true;
					GameManager.Instance.m_GameData.HotTimeHour3 = true;
					SecurityPlayerPrefs.SetInt("HotTimeHour3", 1);
				}
			}
		}
		// This branch cannot follow the one above, because that branch leaves HotTimeDay
		// unchanged. A new day stores the day and clears all three slot flags, then tests its own
		// windows; for example, hour 12 claims slot 2.
		if(GameManager.Instance.m_GameData.HotTimeDay != day)
		{
			SecurityPlayerPrefs.SetInt("HotTimeDay" , day);
			SecurityPlayerPrefs.SetInt("HotTimeHour1" , 0);
			SecurityPlayerPrefs.SetInt("HotTimeHour2" , 0);
			SecurityPlayerPrefs.SetInt("HotTimeHour3" , 0);
			GameManager.Instance.m_GameData.HotTimeDay = day;
			GameManager.Instance.m_GameData.HotTimeHour1 = GameManager.Instance.m_GameData.HotTimeHour2 = GameManager.Instance.m_GameData.HotTimeHour3 = false;

			if(3 <= hour && hour < 5)
			{
				if(GameManager.Instance.m_GameData.HotTimeHour1 == false)
				{
					GameManager.Instance.dailyrewardchk = true;
					GameManager.Instance.m_GameData.HotTimeHour1 = true;
					SecurityPlayerPrefs.SetInt("HotTimeHour1", 1);
				}
			}
			else if(12 <= hour && hour < 14)
			{
				if(GameManager.Instance.m_GameData.HotTimeHour2 == false)
				{
					GameManager.Instance.dailyrewardchk = true;
					GameManager.Instance.m_GameData.HotTimeHour2 = true;
					SecurityPlayerPrefs.SetInt("HotTimeHour2", 1);
				}
			}
			else if(20 <= hour && hour < 22)
			{
				if(GameManager.Instance.m_GameData.HotTimeHour3 == false)
				{
					GameManager.Instance.dailyrewardchk = true;
					GameManager.Instance.m_GameData.HotTimeHour3 = true;
					SecurityPlayerPrefs.SetInt("HotTimeHour3", 1);
				}
			}
		}

		Debug.Log ("hour::::::::::::::::"+hour);

		SelreDexRest.Instance.OnDaeriResponse -= onResult;
	}


	public void Req_getGooglePayLoad(int itemId ,int price)							// developerpaybody 받기
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		AwaitAck(mRest);

		// Sends the device UUID with the item id and price. The answer lowers the pending count in
		// Ack_Result, whose switch takes no action for this type.
		Req_DevPayLoad payload = new Req_DevPayLoad ();
		payload.userId = Native_Brige.GetUUID ();
		payload.itemId = itemId;
		payload.price = price;

		string jsonData = JsonFx.Json.JsonWriter.Serialize (payload);

		mRest.post((int)Req_Type.getGooglePlayLoad , "getGooglePayLoad", jsonData);
	}

	public void Req_verifyGooglePayLoad(string receipt)
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		AwaitAck(mRest);

		// receipt is JSON whose Payload field is itself a JSON string. Its json member is spliced
		// unquoted into the body, so it must already be valid JSON text for the posted body to
		// parse.
		Req_Receipte receipte = JsonFx.Json.JsonReader.Deserialize<Req_Receipte> (receipt);
		Req_Payload payload = JsonFx.Json.JsonReader.Deserialize<Req_Payload> (receipte.Payload);
		Debug.Log ("파싱 데이타 Payload:" + payload.json);


		mRest.post((int)Req_Type.verifyGooglePayLoad, "verifyGooglePayLoad", "{\"purchaseData\": "+payload.json+"}");
	}

	public void Req_verifyiOSPurchase(string receipt , int price)
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		AwaitAck(mRest);

		// Here Payload is passed on as a string field, so the serializer quotes and escapes it.
		Req_Receipte receipte = JsonFx.Json.JsonReader.Deserialize<Req_Receipte> (receipt);
		Req_verifyiOSData data = new Req_verifyiOSData ();

		data.userId = Native_Brige.GetUUID ();
		data.price = price;
		data.receipt = receipte.Payload;
		string jsonData = JsonFx.Json.JsonWriter.Serialize (data);

		mRest.post((int)Req_Type.verifyiOSPurchase, FUN_verifyiOSPurchase, jsonData);
	}

	public void Req_confirmCoupon(string coupon)
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		AwaitAck(mRest);

		Req_Coupon cpn = new Req_Coupon ();
		cpn.coupon = coupon;
		cpn.userId = Native_Brige.GetUUID ();

		string jsonData = JsonFx.Json.JsonWriter.Serialize (cpn);

		mRest.post((int)Req_Type.confirmCoupon, FUN_confirmCoupon, jsonData);
	}

	public void Req_userDataBackup(string data)
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		AwaitAck(mRest);

		Req_DataBackup backUp = new Req_DataBackup ();
		backUp.uid =  Native_Brige.GetUUID ();

		// The save string goes to UTF-8 bytes, through Encrypt.EncryptByteArray, then to Base64;
		// the restore branch of Ack_Result undoes these steps in reverse order.
		backUp.data =System.Convert.ToBase64String(Encrypt.EncryptByteArray (System.Text.Encoding.UTF8.GetBytes(data)));

		string jsonData = JsonFx.Json.JsonWriter.Serialize (backUp);

		mRest.post((int)Req_Type.userDataBackup, FUN_userDataBackup, jsonData);
	}

	public void Req_userDataRestore(string uuid)
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		AwaitAck(mRest);

		Req_DataRestore restore = new Req_DataRestore ();
		restore.uid =  uuid;

		string jsonData = JsonFx.Json.JsonWriter.Serialize (restore);

		// Stored for Ack_Result, which receives only the answer's id and JSON; if a second restore
		// is posted before the first answer, the later uuid is the one adopted.
		_uuid = uuid;
		mRest.post((int)Req_Type.userDataRestore, FUN_userDataRestore, jsonData);


	}

	// Ack_Result stays subscribed once while any request is pending
	void AwaitAck(SelreDexRest mRest)
	{
		// Post-increment means only the 0-to-1 step subscribes: going from 0 to 1 adds the
		// handler, and going from 1 to 2 does not.
		if (_pendingAcks++ == 0) mRest.OnDaeriResponse += Ack_Result;
	}

	public void Ack_Result(int id , string resJson)
	{
		SelreDexRest mRest = SelreDexRest.Instance;
		if (!System.Enum.IsDefined(typeof(Req_Type), id)) return;	// the time request's answer is onResult's
		// The count drops before the switch runs, so the getMailList case, which posts deletes
		// from here, re-subscribes through AwaitAck when this was the last pending answer. A
		// handler added while the event is firing takes effect on the next raise, because
		// delegates are immutable. Any answer with an id from 0 to 8 is counted.
		if (--_pendingAcks == 0) mRest.OnDaeriResponse -= Ack_Result;

		Req_Type type = (Req_Type)id;
		switch (type) {
		case Req_Type.getMailList:   //Mail 받기
			Rev_mailList list =  JsonFx.Json.JsonReader.Deserialize<Rev_mailList>(resJson);
			// For each mail, item is parsed as a whole amount of gold, then the mail is deleted on
			// the server and the gold credited. For example, items 100 and 50 add 150 gold and
			// post two deletes. A non-numeric item makes int.Parse throw, which ends the loop
			// before that mail is deleted or credited.
			for (int i = 0; i < list.result.Count; ++i) {
				int getmail = int.Parse(list.result [i].item);
				requestDeleteMail(list.result [i].mailId);
                GameManager.Instance.m_GameData.MyGold += getmail;
				// Gold is saved after each mail rather than once, so mails credited before a throw
				// stay stored.
				SecurityPlayerPrefs.SetInt( "MyGold", GameManager.Instance.m_GameData.MyGold);
			}
			break;
		case Req_Type.sendMailList:     //메일 보내기
			Rev_sendMail sendMail =  JsonFx.Json.JsonReader.Deserialize<Rev_sendMail>(resJson);
			break;
		case Req_Type.delMail:			//이전 메일 삭제
			Rev_delMail delMail =  JsonFx.Json.JsonReader.Deserialize<Rev_delMail>(resJson);
			break;
		case Req_Type.confirmCoupon:								// coupen 입력 받기
			Ack_Coupon coupon = JsonFx.Json.JsonReader.Deserialize<Ack_Coupon> (resJson);
			// detail selects the outcome: 0 stores the coupon's item as gold and moves popup 1
			// down; 1 to 3 show a localized message in that popup's input field; any other value
			// does nothing.
			switch (coupon.detail) 
				{
				case 0:		// coupon 사용 (성공)							
					GameManager.Instance.m_coupongold = int.Parse (coupon.item);
					GameManager.Instance.m_coupongoldechk = true;	
					Popup_Manager.INSTANCE.popup_list[1].GetComponent<Parent_Pop>().MoveToBottom();
					break;
				case 1:		// 이미 사용한 coupon (실패)				
					Popup_Manager.INSTANCE.popup_list[1].GetComponent<OptionPop>().lb_InputField.text = Singleton<TableDataManager>.Instance.GetLocalizeText (183);
					break;
				case 2:
					Popup_Manager.INSTANCE.popup_list[1].GetComponent<OptionPop>().lb_InputField.text =Singleton<TableDataManager>.Instance.GetLocalizeText (189);
					break;
				case 3:
					Popup_Manager.INSTANCE.popup_list[1].GetComponent<OptionPop>().lb_InputField.text =Singleton<TableDataManager>.Instance.GetLocalizeText (182);
					break;
			}
			break;
		case Req_Type.userDataBackup:
			// The loading circle is hidden before parsing, whatever the outcome.
			Loading.Instance.SetShow (false, LoadingType.Circle);

			Ack_DataBackup databackup = JsonFx.Json.JsonReader.Deserialize<Ack_DataBackup> (resJson);
			if (databackup.success) {
				// Notice popup 33 is pushed only when the current popup_index is not 2, 35 or 7,
				// in both the success and failure branches.
				if( (Popup_Manager.INSTANCE.popup_index != 2 && Popup_Manager.INSTANCE.popup_index != 35 && Popup_Manager.INSTANCE.popup_index != 7))
				{
					Popup_Manager.INSTANCE.popup_index = 33;
					Popup_Manager.INSTANCE.popup_list [33].GetComponent<NoticePop> ().notice_setting (Singleton<TableDataManager>.Instance.GetLocalizeText (192), null);
					Popup_Manager.INSTANCE.Popup_Push();
				}
			} else {


				if( (Popup_Manager.INSTANCE.popup_index != 2 && Popup_Manager.INSTANCE.popup_index != 35 && Popup_Manager.INSTANCE.popup_index != 7))
				{
					Popup_Manager.INSTANCE.popup_index = 33;
					// The failure notice appends a fixed code string, distinct from the restore
					// branch's, to the localized text.
					Popup_Manager.INSTANCE.popup_list [33].GetComponent<NoticePop> ().notice_setting (Singleton<TableDataManager>.Instance.GetLocalizeText (193)+"1013", null);
					Popup_Manager.INSTANCE.Popup_Push();
				}
			}
			break;
		case Req_Type.userDataRestore:
			Loading.Instance.SetShow (false, LoadingType.Circle);

			// Parsed with DataManager.Deserialize rather than JsonFx; success needs both the flag
			// and a non-null detail.
			Ack_DataRestore restore = DataManager.Deserialize<Ack_DataRestore> (resJson);
			if (restore.success == true && restore.detail!=null) {
				// The requested uuid is adopted only after a successful answer, before the data is
				// applied.
				Native_Brige.SetUUID(_uuid);
				string data = System.Text.Encoding.UTF8.GetString(Encrypt.DecryptByteArray( System.Convert.FromBase64String(restore.detail)));

				// The decrypted save replaces m_GameData whole and is written to PlayerPrefs
				// before the managers below are refreshed.
				GameManager.Instance.m_GameData = JsonFx.Json.JsonReader.Deserialize<GameData> (data);
				GameManager.Instance.m_GameData.SaveData_PlayerPrefs();

				// A restored ad-free status removes the banner at once.
				if(GameManager.Instance.m_GameData.AdsFreeChk)
				{
					AdMob_Manager.Instance.AdMob_Banner_Destory();
				}

				StageItemManager.Instance.Init();
				UI_WorldMap.Instance.MyDataSetting ();
				CarPortManager.Instance.MyFoodTruckSetting ();

				Popup_Manager.INSTANCE.popup_index = 33 ;
				Popup_Manager.INSTANCE.popup_list [33].GetComponent<NoticePop> ().notice_setting (Singleton<TableDataManager>.Instance.GetLocalizeText (195),null);
				Popup_Manager.INSTANCE.Popup_Push();
			} else {
				// Any failed restore, including a success flag with null detail, shows the failure
				// notice regardless of the current popup.
				Popup_Manager.INSTANCE.popup_index = 33 ;
				Popup_Manager.INSTANCE.popup_list [33].GetComponent<NoticePop> ().notice_setting (Singleton<TableDataManager>.Instance.GetLocalizeText (196)+"1023", null);
				Popup_Manager.INSTANCE.Popup_Push();
			}
			break;
		}
	}

	/// <summary>
	/// Public entry point that hands quitting to Native_Brige.
	/// </summary>
	public void GameQuit(){
		Native_Brige.Application_Quit();
	}
}
