// Stand-in for DataEye analytics SDK (DC* classes): inert, only the account id given at login is kept.
public enum DCAccountType
{
	DC_Anonymous,
	DC_Registered
}

public enum DCGender
{
	DC_UNKNOWN
}

public enum DCTaskType
{
	DC_MainLine,
	DC_Daily,
	DC_Activity,
	DC_Other
}

public class DCAgent
{
	static DCAgent s_Instance;

	public static DCAgent getInstance()
	{
		if (s_Instance == null)
			s_Instance = new DCAgent();
		return s_Instance;
	}

	public void initWithAppIdAndChannelId(string appId, string channelId) { }

	public static string getUID() { return string.Empty; }
}

public class DCAccount
{
	static string s_AccountId = string.Empty;

	public static void login(string accountId) { s_AccountId = accountId ?? string.Empty; }
	public static void logout() { s_AccountId = string.Empty; }
	public static string getAccountId() { return s_AccountId; }
	public static void setAccountType(DCAccountType type) { }
	public static void setLevel(int level) { }
	public static void setGender(DCGender gender) { }
	public static void setGameServer(string server) { }
	public static void addTag(string tag, string subTag) { }
	public static void removeTag(string tag, string subTag) { }
}

public class DCCoin
{
	public static void gain(string reason, string coinType, long gain, long left) { }
	public static void lost(string reason, string coinType, long lost, long left) { }
}

public class DCEvent
{
	public static void onEvent(string eventId) { }
	public static void onEvent(string eventId, string label) { }
}

public class DCItem
{
	public static void buy(string itemId, string itemType, int itemCount, long virtualCurrency, string currencyType, string consumePoint) { }
	public static void consume(string itemId, string itemType, int itemCount, string reason) { }
}

public class DCLevels
{
	public static void begin(string levelId) { }
	public static void complete(string levelId) { }
	public static void fail(string levelId, string failPoint) { }
}

public class DCTask
{
	public static void begin(string taskId, DCTaskType type) { }
	public static void complete(string taskId) { }
}

public class DCVirtualCurrency
{
	public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType) { }
}
