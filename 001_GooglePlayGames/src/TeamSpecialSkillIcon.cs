using pumpkin.display;

/// <summary>
/// The mark of the team's special skill, shown like the team skill mark.
/// </summary>
public class TeamSpecialSkillIcon : TeamSkillIcon
{
	public TeamSpecialSkillIcon(DisplayObjectContainer parent, string positionLabel)
		: base(parent, positionLabel)
	{
	}

	protected override string _MC_NAME
	{
		get { return "teamSpSkillIconMc"; }
	}
}
