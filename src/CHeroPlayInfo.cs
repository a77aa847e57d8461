/// <summary>
/// Pairs a hero ID with the skill selected for that hero.
/// </summary>
public class CHeroPlayInfo
{
	public int mID;
	public int mSelectSkill;
}
