/*
 * Club shoutbox entries and the rules for showing them. The @class string marks requests and bonus
 * messages. Several methods compare an entry with the whole list, using later timestamps and the
 * same pid to find newer requests and the gifts that answer this one.
 */
using System.Linq;
using System.Collections.Generic;
using JT;

public class ShoutDTO
{
    public int id;
    public int ts;              //timestamp
    public int cid;
    public string msg;
    public bool notify;
    public string sender;
	public string sid;          //sender portal id
    public string rank;
    public string pid;
    public string place;
    public string @event;
    public string threshold;
    public int requested;

    public string @class;

	internal string fillAvatarPlaceholderWith()
	{
		switch(@class)
		{
			case "BonusShoutboxClubMessage":
				return sid;
			default:
				// Bonus messages use the sender's portal id; every other message uses pid, or null
				// when pid is empty.
				return !string.IsNullOrEmpty(pid)?pid:null;
		}
	}

	internal bool showOnChat(IEnumerable<ShoutDTO> allShouts)
	{
		// Non-request messages always show. A request is hidden once the same pid has asked again
		// later, so only each player's newest request remains.
		return @class != "RequestShoutboxClubMessage" || !allShouts.Any(t=>t.ts > ts && t.@class == "RequestShoutboxClubMessage" && t.pid == pid);
	}

	internal bool youHaveAlreadyGiftedThisRequest(IEnumerable<ShoutDTO> allShouts)
	{
		// True when a later bonus for the same pid was sent by the logged-in player's portal id.
		return @class == "RequestShoutboxClubMessage" && allShouts.Any(t=>t.ts > ts && t.@class == "BonusShoutboxClubMessage" && t.pid == pid && t.sid == _.GetSystem<LoginSystem>().portalId);
	}

    internal string getMsg(IEnumerable<ShoutDTO> allShouts)
    {
        string message = string.Empty;

		// ts counts seconds from the Unix epoch and is converted to local time before the time-ago
		// text is built.
		System.DateTime theDate = new System.DateTime(1970,1,1,0,0,0,0).AddSeconds(ts).ToLocalTime();
		message += Util.TimeAgo(theDate) + " " + _.GetSystem<LockitSystem>().GetLockit("time.ago") + "\n";

        message += this.msg;
     
		if(youHaveAlreadyGiftedThisRequest(allShouts))
		{
			message += ". (" + _.GetSystem<LockitSystem>().GetLockit("str.lets.fish.gra.shoutbox.club_msg_request_fullfilled") + ")";
		}

		if(isYourRequest())
		{
			message += ". (" + _.GetSystem<LockitSystem>().GetLockit("str.lets.fish.gra.shoutbox.club_msg_request_self_send") + ")";
		}

		return message;
    }

	internal bool showGiftButton()
	{
		return @class == "RequestShoutboxClubMessage";
	}

	internal bool isYourRequest()
	{
		return @class == "RequestShoutboxClubMessage" && pid == _.GetSystem<LoginSystem>().portalId;
	}

	internal int getGiftsReceived(IEnumerable<ShoutDTO> allShouts)
	{
		int count = 0;
		if(@class == "RequestShoutboxClubMessage")
		{
			IEnumerable<ShoutDTO> s = allShouts.Where(t=>t.ts > ts);
			
			// FirstOrDefault takes the first later request by the same player in list order. For
			// example, with a request at 100, gifts at 120 and 150, and a next request at 140, the
			// count is 1.
			var myAskingAgain = s.FirstOrDefault(t=>t.@class == @class && t.pid == pid);
			if(myAskingAgain != null)      
			{
				s = s.Where(t=>t.ts < myAskingAgain.ts);
			}

			count += s.Count(t=>t.@class == "BonusShoutboxClubMessage" && t.pid == pid);
		}
		return count;
	}

}

public class ShoutboxFetchDTO
{
    public ShoutDTO[] shoutbox;
}
