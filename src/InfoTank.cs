using SimpleJSON;

/// <summary>
/// One row of the tank table (Resources/infoTanks.json). rof is in shots per minute, caliber in mm
/// and perCost the battle performance a deployment costs.
/// </summary>
public class InfoTank {
	public int id;
	public int type;
	public int campaign;
	public int level;
	public int parent;
	public int hp;
	public int armor;
	public int damage;
	public int rof;
	public int penetration;
	public int caliber;
	public int perCost;
	public string name;

	public InfoTank(JSONNode node) {
		id = node["id"].AsInt;
		type = node["type"].AsInt;
		campaign = node["campaign"].AsInt;
		level = node["level"].AsInt;
		parent = node["parent"].AsInt;
		hp = node["hp"].AsInt;
		armor = node["armor"].AsInt;
		damage = node["damage"].AsInt;
		rof = node["rof"].AsInt;
		penetration = node["penetration"].AsInt;
		caliber = node["caliber"].AsInt;
		perCost = node["perCost"].AsInt;
		name = node["name"];
	}
}
