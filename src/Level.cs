/// <summary>
/// One battle level of a tank-type campaign; each grade is a star, 0 or 1.
/// </summary>
public class Level {
	public int id;
	public int grade1;
	public int grade2;
	public int grade3;
	public TankTypeCampaign tankTypeCampaign;
	public TANK_TYPE tankType;
}
