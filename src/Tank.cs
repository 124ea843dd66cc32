public class Tank {
	public int id;
	public InfoTank infoTank;
	/// <summary>
	/// Upgrade grade 0–3.
	/// </summary>
	public int grade;
	/// <summary>
	/// 1 when the tank is unlocked.
	/// </summary>
	public int isOpen;
}
