/*
 * Holds one tank type's state within a campaign: its upgrade tracks, tanks and levels, plus cash,
 * which is kept only as an encoded string.
 */
using System.Collections.Generic;

public class TankTypeCampaign
{
	public CAMPAIGN campaignType;

	public int cash
	{
		get
		{
			return int.Parse(B64X.Decode(_cash));
		}
		set
		{
			_cash = B64X.Encode(value.ToString());
		}
	}

	public TANK_TYPE type;

	public InfoTank artillery;

	public int perfomance;

	public int factory;

	public int aviation;

	private string _cash;

	public List<Tank> tanks = new List<Tank>();

	public List<Level> levels = new List<Level>();
}
