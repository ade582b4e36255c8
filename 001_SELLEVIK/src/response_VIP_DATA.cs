/*
 * Reads the active VIP ticket from "vipTicket" and a table of cards by ticket type from
 * "vipTicketData". CreateVipData copies these values into a VipData object that shares the same
 * card dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class response_VIP_DATA : responseBase
{
	public int ticketType;
	public int recoveryTime;
	public int exp;
	public int drop;
	public int remainingTime;
	public Dictionary<int, VipCardData> cardData;
	public response_VIP_DATA(JSONObject json){
		if (json != null)
		{
			// Stays null when json is null, so CreateVipData then passes a null CardData.
			cardData = new Dictionary<int, VipCardData>();
			JSONObject vipTicket = json.GetJSONObject("vipTicket");
			ticketType = vipTicket.GetInt("ticketType",0);
			recoveryTime = vipTicket.GetInt("recoveryTime",0);
			exp = vipTicket.GetInt("exp",0);
			drop = vipTicket.GetInt("drop",0);
			remainingTime = vipTicket.GetInt("remainingTime",0);

			if (json.HasField("vipTicketData"))
			{
				JSONObject vipTicketCardData = json.GetJSONObject("vipTicketData");

				if (vipTicketCardData != null && vipTicketCardData.keys != null)
				{
					foreach (string key in vipTicketCardData.keys)
					{
						var card = new VipCardData();
						card.TicketType = vipTicketCardData[key].GetInt("ticketType", 0);
						card.RecoveryTime = vipTicketCardData[key].GetInt("recoveryTime", 0);
						card.Exp = vipTicketCardData[key].GetInt("exp", 0);
						card.Drop = vipTicketCardData[key].GetInt("drop", 0);
						card.RemainingTime = vipTicketCardData[key].GetInt("remainingTime", 0);

						// Keyed by each card's ticketType field, not by its JSON key.
						// Dictionary.Add throws if two cards share a ticket type.
						cardData.Add(card.TicketType, card);
					}
				}
			}
		}
	}

	public VipData CreateVipData()
	{
		return new VipData
		{
			TicketType = ticketType,
			RecoveryTime = recoveryTime,
			Exp = exp,
			Drop = drop,
			RemainingTime = remainingTime,
			CardData = cardData,
		};
	}
}
