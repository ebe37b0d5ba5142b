using System.Collections.Generic;

// A faction (alliance): its name, standing and members' roles by UDID.
public class AllianceData
{
	public string Name = "";
	public int Level;
	public long Power;
	public string Symbol;
	public string RecruitmentStatus;
	public int MemberCount;
	public int MaxMemberCount;
	public Dictionary<string, string> MemberRoles = new Dictionary<string, string>();

	// A player in no faction has a blank name.
	public bool hasRealAllianceName()
	{
		return !string.IsNullOrWhiteSpace(Name);
	}
}
