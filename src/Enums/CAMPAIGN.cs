// In a folder of its own: the build takes CAMPAIGN.cs and Campaign.cs, which differ only in case, for one file.
/// <summary>
/// Nation of a campaign; 0 means none is selected.
/// </summary>
public enum CAMPAIGN : byte {
	GERMANY = 1,
	USA = 2,
	USSR = 3
}
